/*
 * Drives a bullet the player steers. Shoot starts forward motion and slows global time to a tenth.
 * FixedUpdate resets the rigidbody velocity along the bullet's facing on each physics step, and
 * the turn methods set a yaw-only angular velocity. The bullet ends when it enters a trigger
 * tagged Finish or Bot, or after it travels past maxDistance from where it woke. Ending hands
 * control back to GameManager, destroys the bullet and tells SmartBulletCam to stop following.
 */
using PoliceSniper;
using UnityEngine;

public class SmartBullet : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently woken bullet owns this reference.
    /// </summary>
    public static SmartBullet instance;

    [SerializeField] private Rigidbody rb;

    private bool isShooted;
    private Vector3 startPosition;

    [SerializeField] private float bulletSpeed = 10f;
    [SerializeField] private float maxDistance = 100;

    private float turnPower;

    [SerializeField] private GameObject bloodFx;
    [SerializeField] private GameObject rockFx;

    private void Awake()
    {
        instance = this;
        startPosition = transform.position;
    }

    public void Shoot()
    {
        isShooted = true;
        Time.timeScale = 0.1f;
    }

    private void FixedUpdate()
    {
        if (isShooted)
        {
            // Resetting the velocity each step keeps the speed constant while turning changes the
            // direction of travel.
            rb.velocity = transform.forward * bulletSpeed;

            // With maxDistance 100, the bullet ends on the first physics step where it is more
            // than 100 units from its Awake position.
            if ((transform.position - startPosition).magnitude > maxDistance)
            {
                Die();
            }
        }
    }

    public void TurnRight(float pwr)
    {
        // Multiplying by Time.deltaTime ties the rate to the caller's frame time, and Shoot's 0.1
        // time scale shrinks that frame time tenfold.
        rb.angularVelocity = new Vector3(0, pwr * Time.deltaTime, 0);
    }

    public void TurnLeft(float pwr)
    {
        rb.angularVelocity = new Vector3(0, -pwr*Time.deltaTime, 0);
    }

    public void StopTurning()
    {
        rb.angularVelocity = new Vector3(0, 0, 0);
    }
    private void Die()
    {
        GameManager.instance.TryReturnToGame();
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this call still runs.
        SmartBulletCam.instance.StopHere();
    }

    private void OnTriggerEnter(Collider other)
    {

        
        if (other.CompareTag("Finish")|| other.CompareTag("Bot"))
        {

            if (other.CompareTag("Finish"))
            {
                Debug.Log("Попал в стенку");
                Instantiate(rockFx, transform.position, transform.rotation);
            }

            if (other.CompareTag("Bot"))
            {
                Debug.Log("Попал в ботов");
                // A bot hit deals 100 damage at the bullet's position through the bot's
                // DamageManager.
                other.GetComponent<DamageManager>().ApplyDamage(100, transform.position, 1);
                Instantiate(bloodFx, transform.position, transform.rotation);
            }

            Die();
        }
    }
}

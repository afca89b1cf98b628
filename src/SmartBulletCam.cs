/*
 * Gives the bullet its own follow camera. ShowBullet switches to this camera in place of the FPS
 * and gun cameras and starts tracking a target. LateUpdate places the camera just behind and above
 * the target each frame. StopHere freezes the camera and, after a delay, restores the other two
 * cameras.
 */
using System.Collections;
using UnityEngine;

public class SmartBulletCam : MonoBehaviour
{
    public static SmartBulletCam instance;

    [SerializeField] private Camera cam;
    [SerializeField] private Camera fpsCam;
    [SerializeField] private Camera gunCam;

    private Transform target;

    private bool isShowing;

    private void Awake()
    {
        instance = this;
    }

    public void ShowBullet(Transform newTarget)
    {
        target = newTarget;
        isShowing = true;

        cam.enabled = true;
        fpsCam.enabled = false;
        gunCam.enabled = false;
    }
    public void StopHere()
    {
        // Clearing isShowing first stops LateUpdate from reading target, so the camera holds its
        // last pose after the bullet is destroyed.
        isShowing = false;
        StartCoroutine(StopPause());
    }

    private IEnumerator StopPause()
    {
        // WaitForSeconds counts scaled time, so at a time scale of 0.1 this half second lasts five
        // real seconds.
        yield return new WaitForSeconds(0.5f);
        TurnOffCam();
    }
    private void TurnOffCam()
    {
        target = null;
        isShowing = false;
        cam.enabled = false;
        fpsCam.enabled = true;
        gunCam.enabled = true;
    }

    void LateUpdate()
    {
        if (isShowing)
        {
            // The camera sits one unit behind the target along its forward axis and 0.1 above it;
            // LateUpdate runs after that frame's movement.
            transform.position = target.position - target.forward + target.up * 0.1f;
            
            transform.LookAt( target);
        }
    }
}

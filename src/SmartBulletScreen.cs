/*
 * On each enable, stops the gun from turning and switches every button's interactable off and then
 * on, returning each button to its default look.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmartBulletScreen : MonoBehaviour
{
    [SerializeField] private GunHanddle gunHandle;
    [SerializeField] private Button[] buttons;

    private void OnEnable()
    {
        gunHandle.StopTurning();
        
        for (int i = 0; i < buttons.Length; i++)
        {
            //обнуляем кнопки, при включении скрина.
            buttons[i].interactable = false;
            buttons[i].interactable = true;
        }
    }
}

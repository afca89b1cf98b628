/*
 * Keeps at most one of two crosshair overlays visible: the zoom scope or the simple scope, picked
 * by the current gun's zoom state, or neither after HideAllCrosshairs. Awake starts with the
 * simple scope.
 */
using UnityEngine;

public class UIcrosshairController : MonoBehaviour
{
    public static UIcrosshairController instance;

    [SerializeField] private GameObject zoomScope;
    [SerializeField] private GameObject simpleScope;

    [SerializeField] private GunHanddle gunHanddle;
    private void Awake()
    {
        instance = this;
        ShowSimpleScope();
    }

    public void ShowZoomScope()
    {
        simpleScope.SetActive(false);
        zoomScope.SetActive(true);
    }

    public void ShowSimpleScope()
    {
        simpleScope.SetActive(true);
        zoomScope.SetActive(false);
    }

    public void ShowScopeOfCurrentGun()
    {
        // The choice is made when this is called; switching guns does not update the overlay until
        // this runs again.
        bool isZoomed =gunHanddle.isCurrentGunZoomed();

        if (isZoomed)
        {
            ShowZoomScope();
        }
        else
        {
            ShowSimpleScope();
        }
    }

    public void HideAllCrosshairs()
    {
        simpleScope.SetActive(false);
        zoomScope.SetActive(false);
    }
}

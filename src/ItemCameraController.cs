/*
 * Places the camera at item id's point minus offset; with the default offset, (2,0,5) becomes
 * (2,0,1.7).
 */
using UnityEngine;

public class ItemCameraController : MonoBehaviour
{
    [SerializeField] private Vector3[] itemsPoints;
    [SerializeField] private Vector3 offset = new Vector3(0f, 0f, 3.3f);

    public void LookAtItem(int id)
    {
        transform.localPosition = itemsPoints[id] - offset;
    }
}

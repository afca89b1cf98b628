/*
 * Holds the floor array and can hide every mesh under the building.
 */
using UnityEngine;

public class Building : MonoBehaviour
{
    public Floor[] floors;

    public void Initialize(int floorsCount)
    {
        // Starts as nulls; the caller fills each slot.
        floors = new Floor[floorsCount];
    }

    public void MakeCombineMesh()
    {
        var meshFilters = GetComponentsInChildren<MeshFilter>();
        for (int i = 0; i < meshFilters.Length; i++)
        {
            Debug.Log("Combine");
            // Includes the building's own renderer, since GetComponentsInChildren also returns the
            // root's MeshFilter.
            meshFilters[i].gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        this.transform.GetComponent<MeshFilter>().mesh = new Mesh();
    }
}

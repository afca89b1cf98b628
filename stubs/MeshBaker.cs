// Stand-in for the Mesh Baker kit from the asset store (not the kit itself): no meshes are merged here;
// the bakers keep the set of combined objects and hide their renderers.
using System.Collections.Generic;
using UnityEngine;

public class MB3_TextureBaker : MonoBehaviour
{
    public List<GameObject> objsToMesh = new List<GameObject>();
}

public class MB3_MultiMeshBaker : MonoBehaviour
{
    private readonly HashSet<GameObject> combined = new HashSet<GameObject>();
    private readonly List<GameObject> toHide = new List<GameObject>();

    public bool AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource)
    {
        if (deleteGOs != null)
        {
            combined.ExceptWith(deleteGOs);
        }
        foreach (var go in gos ?? new GameObject[0])
        {
            if (combined.Add(go) && disableRendererInSource)
            {
                toHide.Add(go);
            }
        }
        return true;
    }

    /// <summary>Turns off the MeshRenderers of the objects added with disableRendererInSource.</summary>
    public void Apply()
    {
        foreach (var go in toHide)
        {
            foreach (var meshRenderer in go.GetComponentsInChildren<MeshRenderer>())
            {
                meshRenderer.enabled = false;
            }
        }
        toHide.Clear();
    }
}

namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty
    {
    }
}

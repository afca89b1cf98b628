/*
 * Combines meshes in stages behind a loading canvas: Awake shows the canvas and collects the
 * multi-mesh bakers under go, and Bake starts a coroutine chain. Each step takes one chunk of the
 * parent texture baker's objsToMesh list, adds it to the current baker and applies, then starts
 * the next chunk or the next baker, or hides the canvas when all are done.
 */
using DigitalOpus.MB.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestoreMeshBaker : MonoBehaviour
{

    public GameObject go;

    private MB3_MultiMeshBaker[] mbd;
    /// <summary>
    /// Reused buffer for one chunk; it is cleared after each step, and only one step runs at a time
    /// because each starts the next only at its end.
    /// </summary>
    private List<GameObject> Nextpart = new List<GameObject>();
    public int separator;
    public GameObject outres;
    private int с;
    [SerializeField]
    private GameObject canvasLoading;

    private void Awake()
    {
        canvasLoading.SetActive(true);
        mbd = go.GetComponentsInChildren<MB3_MultiMeshBaker>();
        
    }
    public void Bake()
    {
        StartCoroutine(BakeChunk(mbd, 0, 0));
    }
    IEnumerator BakeChunk(MB3_MultiMeshBaker[] mbd, int bakerIndex, int part)
    {
        // A real-time wait, so baking proceeds even while timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);
        List<GameObject> objsToMesh = mbd[bakerIndex].GetComponentInParent<MB3_TextureBaker>().objsToMesh;
        // The chunk size is count/separator, at least 1; with 25 objects and separator 4 the chunks
        // hold 6, and the last object forms a final chunk of 1.
        int chunkSize = System.Math.Max(1, objsToMesh.Count / separator);
        int remainder = objsToMesh.Count - (chunkSize * separator);
        int lastcount = chunkSize + part;
        // Only the last, shorter chunk passes the list's end; it then stops at part + remainder,
        // which is the list's end when the list holds at least separator objects.
        if (lastcount > objsToMesh.Count)
        {
            lastcount = part + remainder;
        }
        for (int i = part; i < lastcount; i++)
        {
            Nextpart.Add(objsToMesh[i]);
        }

        mbd[bakerIndex].AddDeleteGameObjects(Nextpart.ToArray(), null, true);
        mbd[bakerIndex].Apply();
        // Moves on by one chunk size.
        part = chunkSize + part;
        Nextpart.Clear();
        // An empty list adds an empty chunk and moves straight on, since part becomes 1.
        if (part < objsToMesh.Count)
        {
            StartCoroutine(BakeChunk(mbd, bakerIndex, part));
        }
        else
        {
            bakerIndex++;
            part = 0;
            if (bakerIndex < mbd.Length)
            {
                StartCoroutine(BakeChunk(mbd, bakerIndex, part));
            }
            else
            {
                canvasLoading.SetActive(false);
                StopAllCoroutines();
            }
        }
    }


    IEnumerator start(MB3_MultiMeshBaker[] vars, int i)
    {


        yield return new WaitForSeconds(2f);
        mbd[i].AddDeleteGameObjects(mbd[i].GetComponentInParent<MB3_TextureBaker>().objsToMesh.ToArray(), null, true);
        mbd[i].Apply();

        if (i + 1 < mbd.Length)
        {
            i++;
            StartCoroutine(start(vars, i));
        }
        else
        {
            StopAllCoroutines();
        }

    }

    private void Update()
    {
    }
}

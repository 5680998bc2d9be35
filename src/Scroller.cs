/*
 * Scrolls an endless row of blocks along z. Start lays out NbBlocs randomly picked prefabs, spaced
 * BlocSize * ScaleZ apart from MinZ * ScaleZ. Each unpaused frame moves them all toward +z,
 * destroys any that pass the far limit and has AddMissingBlocs refill the row from the back.
 * mInstances stays ordered with the rearmost, lowest-z block at index 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scroller : MonoBehaviour
{
    public GameObject[] Blocs;
    List<GameObject> mInstances = new List<GameObject>();
    public float MinZ = -100;
    public float BlocSize = 50;
    public float Speed = 5;
    public int NbBlocs = 3;
    public float ScaleZ = 1.1f;

    GameObject CreateNewBlocInstance(Vector3 blocPos)
    {
        int blocId = Random.Range(0, Blocs.Length);

        GameObject instance = null;

        if (Blocs[blocId] != null)
        {
            instance = Instantiate(Blocs[blocId]) as GameObject;
        }
        else
        {
            // A null entry in Blocs yields an empty object, which leaves a gap one bloc long.
            instance = new GameObject();
        }

        Vector3 pos = instance.transform.position;
        pos.z = blocPos.z;
        instance.transform.position = pos;

        Vector3 scaleFactor = instance.transform.localScale;
        // Multiplies the prefab's own z scale, so blocks stretch by the same factor as their
        // spacing.
        scaleFactor.z *= ScaleZ;
        instance.transform.localScale = scaleFactor;

        return instance;
    }

    void Start()
    {
        if (Blocs != null && Blocs.Length > 0)
        {
            Vector3 blocPos = new Vector3(0,
                0,
                MinZ * ScaleZ);

            while (mInstances.Count < NbBlocs)
            {
                GameObject instance = CreateNewBlocInstance(blocPos);
                mInstances.Add(instance);
                blocPos.z += BlocSize * ScaleZ;
            }
        }
    }


    void Update()
    {
        if (Stats.Paused)
        {
            return;
        }

        //move up
        foreach (GameObject go in mInstances)
        {
            Vector3 pos = go.transform.position;
            pos.z += Speed * Time.deltaTime * Stats.GlobalSpeedFactor;
            go.transform.position = pos;
        }

        //remove if outside
        float maxZ = (MinZ + BlocSize * NbBlocs) * ScaleZ;
        // With the defaults the blocks start at -110, -55 and 0 and the limit is (-100 + 150) *
        // 1.1 = 55, so at speed 5 the front block leaves after 11 seconds.
        int removedCount = mInstances.RemoveAll(go =>
        {
            if (go.transform.position.z > maxZ)
            {
                Destroy(go);
                return true;
            }
            return false;
        });

        //add if necessary
        if (removedCount != 0)
        {
            AddMissingBlocs();
        }
    }

    public void AddMissingBlocs()
    {
        if (Blocs != null && Blocs.Length > 0)
        {
            Vector3 blocPos = new Vector3(0,
                0,
                MinZ * ScaleZ);

            if (mInstances.Count > 0)
            {
                // Starts one spacing behind the current rearmost block, so after the removal above
                // a rearmost block at -55 gives a new one at -110.
                blocPos = mInstances[0].transform.position;
                blocPos.z -= BlocSize * ScaleZ;
            }

            while (mInstances.Count < NbBlocs)
            {
                GameObject instance = CreateNewBlocInstance(blocPos);
                // Inserting at the front keeps index 0 the rearmost block.
                mInstances.Insert(0, instance);

                blocPos.z -= BlocSize * ScaleZ;
            }
        }
    }

    void OnDestroy()
    {
        foreach (GameObject go in mInstances)
        {
            Destroy(go);
        }
        mInstances.Clear();
    }
}

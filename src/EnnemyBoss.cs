/*
 * DestroyAllNow destroys the object of every awakened boss still registered; OnDestroy drops each
 * from the static list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnnemyBoss : MonoBehaviour
{
    static List<EnnemyBoss> msBosses = new List<EnnemyBoss>();

    public static void DestroyAllNow()
    {
        foreach (EnnemyBoss boss in msBosses.ToArray())
        {
            Destroy(boss.gameObject);
        }
    }

    void Awake()
    {
        msBosses.Add(this);
    }

    void OnDestroy()
    {
        msBosses.Remove(this);
    }
}

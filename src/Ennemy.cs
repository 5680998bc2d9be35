/*
 * Each Ennemy registers itself on Awake and unregisters on OnDestroy, so KillAll destroys the
 * objects of all awakened, undestroyed ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ennemy : MonoBehaviour
{
    static List<Ennemy> msEnnemies = new List<Ennemy>();

    public static void KillAll()
    {
        foreach (Ennemy ennemy in msEnnemies.ToArray())
        {
            Destroy(ennemy.gameObject);
        }
    }

    void Awake()
    {
        msEnnemies.Add(this);
    }

    void OnDestroy()
    {
        msEnnemies.Remove(this);
    }
}

/*
 * Instantiates the Bonus prefab after random waits between TimeMin and TimeMax seconds, 20 to 60
 * by default; the countdown stops while the game is paused.
 */
using UnityEngine;

public class SpawnBonus : MonoBehaviour
{
    public GameObject Bonus;
    public float TimeMin = 20f, TimeMax = 60f;

    float mSpawnTimeLeft;

    void ComputeNextTime()
    {
        mSpawnTimeLeft = Random.Range(TimeMin, TimeMax);
    }

    void Spawn()
    {
        Instantiate(Bonus);
    }

    void Start()
    {
        ComputeNextTime();
    }

    void Update()
    {
        if (Stats.Paused)
        {
            return;
        }

        mSpawnTimeLeft -= Time.deltaTime;
        // At most one bonus spawns per frame, and any overshoot past zero is dropped when the next
        // wait is drawn.
        if (mSpawnTimeLeft < 0)
        {
            Spawn();
            ComputeNextTime();
        }
    }
}

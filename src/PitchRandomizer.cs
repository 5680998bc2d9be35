using UnityEngine;

public class PitchRandomizer : MonoBehaviour
{
    public float PitchMin = 0.01f, PitchMax = 5;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Picks a new random pitch every frame, within PitchMin..PitchMax.
        GetComponent<AudioSource>().pitch = Random.Range(PitchMin, PitchMax);
	}
}

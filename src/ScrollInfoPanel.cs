using UnityEngine;

public class ScrollInfoPanel : MonoBehaviour {

    public Cinematic Cinematic;

	// Use this for initialization
	void Start () {
	}

    void OnDrawGizmos()
    {
    }

	// Update is called once per frame
	void Update ()
    {
	}
}

/*
 * Places the CurrentPos marker and the distance text on the child whose name, read as a number, is
 * the largest distance not above Stats.MaxDistance. With children named 0, 500 and 1000 and a
 * distance of 730, the marker goes to child 500. If no child qualifies, the marker stays where it
 * is.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    public GameObject CurrentPos;
    public TextMesh PosText;
    public float TextOffset;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        float distance = Stats.MaxDistance;
        PosText.text = string.Format("{0} m", (int)distance);

        float biggestDist = 0;

        Vector3 posToUse = CurrentPos.transform.position;

        for (int i = 0; i < transform.childCount; ++i)
        {
            if (transform.GetChild(i).gameObject == CurrentPos)  continue;
            if (transform.GetChild(i).gameObject == PosText.gameObject) continue;

            string goName = transform.GetChild(i).gameObject.name;

            // Every other child must have a numeric name, or float.Parse throws.
            float goDistance = float.Parse(goName);

            if (goDistance <= distance && goDistance >= biggestDist)
            {
                posToUse = transform.GetChild(i).position;
                biggestDist = goDistance;
            }
        }

        CurrentPos.transform.position = posToUse;
        PosText.transform.position = posToUse + new Vector3(0, 0, TextOffset);
	}
}

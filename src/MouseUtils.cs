/*
 * Reports whether a tap starting this frame, or a left click this frame when no finger is down,
 * hits the given object's collider first in a raycast from the main camera.
 */
using UnityEngine;

public class MouseUtils
{
    public static bool CheckClick(GameObject go)
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.touches[i];
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit;
                    // Only the nearest collider counts, so another object in front takes the hit.
                    if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == go)
                    {
                        return true;
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == go)
            {
                return true;
            }
        }

        return false;
    }

}

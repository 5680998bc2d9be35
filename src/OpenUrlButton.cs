/*
 * Opens Url in the browser each time this object is clicked or tapped.
 */
using UnityEngine;

public class OpenUrlButton : MonoBehaviour
{
    public string Url = "http://www.google.com";

    void Update()
    {
        if (MouseUtils.CheckClick(gameObject))
        {
            Application.OpenURL(Url);
        }
    }
}

/*
 * Opens the Facebook page named by PageName in the browser each time this object is clicked or
 * tapped.
 */
using UnityEngine;

public class OpenFacebookButton : MonoBehaviour
{
    public string PageName;
    public string PageId;

    void Update()
    {
        if (MouseUtils.CheckClick(gameObject))
        {
            string uri = "https://www.facebook.com/" + PageName; //PageID or Username

            Application.OpenURL(uri);
        }
    }
}

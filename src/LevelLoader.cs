/*
 * Covers the screen with LoadingTexture, loads LevelToLoad additively once, then fades the texture
 * out. Update waits for the first OnGUI call, so the texture has been drawn before the load
 * starts.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
    public string LevelToLoad;
    public Texture LoadingTexture;
    
    bool mOnGuiCalled = false;
    bool mLevelLoaded = false;
    float mHideTime = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (mOnGuiCalled && !mLevelLoaded)
        {
            mLevelLoaded = true;
            Application.LoadLevelAdditive(LevelToLoad);
        }
	}

    void OnGUI()
    {
        if (LoadingTexture != null)
        {
            if (mLevelLoaded)
            {
                if (mHideTime > 0)
                {
                    mHideTime -= Time.deltaTime;
                    // Alpha equals the seconds left, so the default 1.0 fades from opaque to clear
                    // in one second, and drawing stops after that.
                    GUI.color = new Color(1, 1, 1, mHideTime);
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadingTexture, ScaleMode.StretchToFill);
                }
            }
            else
            {
                GUI.color = Color.white;
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadingTexture, ScaleMode.StretchToFill);
            }
        }

        mOnGuiCalled = true;
    }
}

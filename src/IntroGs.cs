/*
 * Game state for the title screen. BeginGs spawns the HUD prefab, shows Stats.RuneCount, resumes
 * the music at Stats.MusicSeek and sets the frame rate. UpdateGs handles left clicks: it either
 * closes the tutorial screen or raycasts to start play or to open the tutorial. EndGs destroys the
 * HUD that BeginGs created.
 */
using UnityEngine;

public class IntroGs : GameState
{
    public GameObject HUD;

    GameObject mHUD;
    /// <summary>
    /// True while the TutoScreen renderer is enabled; it decides what the next click does.
    /// </summary>
    bool mTutoIsVisible;

    //this is where we can do some initialisations
    override public void BeginGs()
    {
        if (HUD != null)
        {
            mHUD = Instantiate(HUD) as GameObject;
        }

        GameObject introRunes = GameObject.Find("IntroRuneText");
        if (introRunes != null)
        {
            introRunes.GetComponent<TextMesh>().text = Stats.RuneCount.ToString();
        }

        GameObject.Find("AUDIO/Music_DarkG").GetComponent<AudioSource>().time = Stats.MusicSeek;

        //Tweak the display rate for faster iterations
        Application.targetFrameRate = 60;
    }

    override public void UpdateGs()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // A click while the tutorial is up only hides it, so the same click can never also
            // reach the start arrow.
            if (mTutoIsVisible)
            {
                GameObject.Find("TutoScreen").GetComponent<Renderer>().enabled = false;
                mTutoIsVisible = false;
            }
            else
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    string goName = hit.collider.gameObject.name;

                    if (goName == "IntroStartArrow")
                    {
                        // Hands control to the PlayGs component found on the GameLoop object.
                        GameLoop.Instance.ChangeState(GameLoop.Instance.gameObject.GetComponent<PlayGs>());
                    }
                    else if (goName == "TutorialIcon")
                    {
                        GameObject.Find("TutoScreen").GetComponent<Renderer>().enabled = true;
                        mTutoIsVisible = true;
                    }
                }
            }
        }
    }

    override public void DrawGs()
    {
    }

    //this is where we can do some clean operations before leaving the state
    override public void EndGs()
    {
        if (mHUD != null)
        {
            Destroy(mHUD);
            mHUD = null;
        }
    }
}

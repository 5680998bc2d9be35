using UnityEngine;

/// <summary>
/// Runs one GameState at a time, starting with the IntroGs on its own object.
/// </summary>
public class GameLoop : MonoBehaviour
{
    public static GameLoop Instance;

    GameState mState;

    public void ChangeState(GameState state)
    {
        if (mState != null)
        {
            mState.EndGs();
        }
        mState = state;
        if (mState != null)
        {
            mState.BeginGs();
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ChangeState(GetComponent<IntroGs>());
    }

    void Update()
    {
        if (mState != null)
        {
            mState.UpdateGs();
        }
    }

    void OnGUI()
    {
        if (mState != null)
        {
            mState.DrawGs();
        }
    }
}

using UnityEngine;

/// <summary>
/// A state run by GameLoop: BeginGs on entry, UpdateGs each frame, DrawGs in OnGUI, EndGs on exit.
/// </summary>
public abstract class GameState : MonoBehaviour
{
    abstract public void BeginGs();
    abstract public void UpdateGs();
    abstract public void DrawGs();
    abstract public void EndGs();
}

using UnityEngine;

/// <summary>
/// Values shared by the whole game. The runes and the best distance are kept in PlayerPrefs.
/// </summary>
public static class Stats
{
    public static float MusicSeek = 0;
    public static bool Paused = false;
    public static float GlobalSpeedFactor = 1;

    public static int RuneCount { get { return PlayerPrefs.GetInt("RuneCount"); } }
    public static float MaxDistance { get { return PlayerPrefs.GetFloat("MaxDistance"); } }

    public static void GainRunes(int runes)
    {
        PlayerPrefs.SetInt("RuneCount", RuneCount + runes);
    }

    public static void OnHudCreated()
    {
        Paused = false;
    }

    public static void OnHudDestroying()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Outlines the quad of t: centred on its position, sized by its scale.
    /// </summary>
    public static void DrawQuad(Transform t)
    {
        Vector3 p = t.position;
        float w = t.localScale.x / 2, h = t.localScale.y / 2;
        Vector3[] corners = { new Vector3(p.x - w, p.y - h, p.z), new Vector3(p.x - w, p.y + h, p.z), new Vector3(p.x + w, p.y + h, p.z), new Vector3(p.x + w, p.y - h, p.z) };
        for (int i = 0; i < corners.Length; ++i)
        {
            Gizmos.DrawLine(corners[i], corners[(i + 1) % corners.Length]);
        }
    }
}

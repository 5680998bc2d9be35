/*
 * Promotion button: a click opens Url, grants NbRunes runes through Stats and stores in
 * PlayerPrefs that it was used and on which day. On later starts the button hides itself if it was
 * used. It stays hidden for good when ResetAfterDays is 0 and otherwise until that many days have
 * passed. A negative value never hides it on start, and DebugResetOnStart clears the used flag
 * instead.
 */
using UnityEngine;

public class PromoButton : MonoBehaviour
{
    public bool DebugResetOnStart = false;
    public int ResetAfterDays;
    public string Identifier = "ButtonIdTest";
    public string Url = "http://www.google.com";
    public int NbRunes = 250;

    string FullId { get { return "PromoButton." + Identifier; } }
    string FullIdDay { get { return "PromoButton.Days." + Identifier; } }

    int DayCount
    {
        get
        {
            System.DateTime dateTime = System.DateTime.Now;
            return dateTime.Year * 365 + dateTime.DayOfYear;
        }
    }

    void Start()
    {
        if (DebugResetOnStart)
        {
            if (PlayerPrefs.HasKey(FullId))
            {
                PlayerPrefs.DeleteKey(FullId);
            }
        }
        else if (PlayerPrefs.GetInt(FullId) == 1 && ResetAfterDays >= 0)
        {
            // Used on day 100 with ResetAfterDays 7, the button stays hidden through day 106 and
            // shows again on day 107.
            if (ResetAfterDays == 0 || DayCount < PlayerPrefs.GetInt(FullIdDay) + ResetAfterDays)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        if (MouseUtils.CheckClick(gameObject))
        {
            PlayerPrefs.SetInt(FullId, 1);
            PlayerPrefs.SetInt(FullIdDay, DayCount);
            Application.OpenURL(Url);
            Stats.GainRunes(NbRunes);

            if (ResetAfterDays >= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}

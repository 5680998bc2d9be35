/*
 * Same flow as PromoButton, but a click opens the Facebook page named FacebookPageName and always
 * hides the button. Both classes build keys from "PromoButton." plus Identifier, so a PromoButton
 * and one of these with the same Identifier share stored state.
 */
using UnityEngine;

public class PromoButtonFacebook : MonoBehaviour
{
    public string FacebookPageName;
    public string FacebookPageId;
    public bool DebugResetOnStart = false;
    public int ResetAfterDays;
    public string Identifier = "ButtonIdTest";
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
        else if (PlayerPrefs.GetInt(FullId) == 1)
        {
            // With a negative ResetAfterDays this test is never true on the same or a later day,
            // so the button shows again on the next start.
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

            string uri = "http://www.facebook.com/" + FacebookPageName;

            Application.OpenURL(uri);
            Stats.GainRunes(NbRunes);

            gameObject.SetActive(false);
        }
    }
}

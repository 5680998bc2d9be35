using UnityEngine;

public class PlatformSelector : MonoBehaviour {
	public bool ActiveOnIos = true;
	public bool ActiveOnAndroid = true;
	public bool ActiveOnAmazon = true;
	public bool ActiveOnWinStore = true;
	public bool ActiveOnWinPhone8 = true;

	// Use this for initialization
	void Start () {

		#if UNITY_IOS
		gameObject.SetActive(ActiveOnIos);
		#elif UNITY_ANDROID
		#if !AMAZON_OPTION
		gameObject.SetActive(ActiveOnAndroid);
		#else
		gameObject.SetActive(ActiveOnAmazon);
		#endif
		#elif UNITY_WINRT
		#if UNITY_WINRT_8_1
		gameObject.SetActive(ActiveOnWinPhone8);
		#else
		gameObject.SetActive(ActiveOnWinStore);
		#endif
		#else
		gameObject.SetActive(ActiveOnAndroid);
		#endif
	}
}

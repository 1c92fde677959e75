/*
 * Runs at startup: it listens for the Google Play connection result, starts analytics tracking
 * and, in the login scene only, loads an interstitial ad. It then moves to NextSceen once the ad
 * callbacks fire or a 6 s fallback timer expires. A successful connection sets a static flag on
 * TorritiaNativeAndroidPlugin.
 */
using UnityEngine;
using UnionAssets.FLE;

public class Login : MonoBehaviour {

	// Use this for initialization
	public string NextSceen = "menu";

	void Start () 
	{
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        //Start google analytic
        AndroidGoogleAnalytics.instance.StartTracking();
        AndroidGoogleAnalytics.instance.SetTrackerID("UA-00000000-0");
        // The scene name is lowercased, so a scene named login matches in any letter case.
        if (Application.loadedLevelName.ToLower() == "login")
        {
            AndroidAdMobController.instance.StartInterstitialAd();
            AndroidAdMobController.instance.SetInterstisialsUnitID("ca-app-pub-0000000000000000/0000000000");
            AndroidAdMobController.instance.addEventListener("on_interstitial_ad_closed", LoadLevel);
            AndroidAdMobController.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
            AndroidAdMobController.instance.addEventListener("on_interstitial_ad_failed_loading", OnInterstisialsNotLoaded);
            AndroidAdMobController.instance.LoadInterstitialAd();
        }
        // The fallback timer loads the next scene after 6 s even if no ad callback arrives.
        Invoke("LoadLevelInvoke", 6f);
    }

    void LoadLevel()
    {
        Invoke("LoadLevelInvoke", 3.5f);
    }


    void LoadLevelInvoke()
    {
        Application.LoadLevel(NextSceen);
    }

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            Debug.Log("Connected!");
            TorritiaNativeAndroidPlugin.connectedGooglePlay = true;
        }
        else
        {
            Debug.Log("Cnnection failed with code: " + result.code.ToString());
        }
    }

    void OnInterstisialsNotLoaded()
    {
        LoadLevel();
    }

    void OnInterstisialsLoaded()
    {
        // The loaded, failed and closed ad events all schedule the scene load 3.5 s later through
        // LoadLevel.
        AndroidAdMobController.instance.ShowInterstitialAd();
        LoadLevel();
    }
}

// Stand-in for the Android plug-in's AdMob service (no ad network here): it keeps what the game
// asked for, logs each call, and reports the interstitial's events at once.
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER, MEDIUM_RECTANGLE }

public enum GoogleGender { Unknown, Male, Female }

public enum AndroidMonth { FEBRUARY }

public static class GADBannerIdFactory
{
    public static int nextId = 1;
}

public class GoogleMobileAdBanner
{
    public readonly int id;
    public readonly TextAnchor anchor;
    public readonly GADBannerSize size;
    public bool IsOnScreen { get; private set; }

    public GoogleMobileAdBanner(int id, TextAnchor anchor, GADBannerSize size)
    {
        this.id = id;
        this.anchor = anchor;
        this.size = size;
        Show();
    }

    public void Show() { IsOnScreen = true; Debug.Log("AdMob: banner " + id + " shown (" + size + ", " + anchor + ")"); }

    public void Hide() { IsOnScreen = false; Debug.Log("AdMob: banner " + id + " hidden"); }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public readonly Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();
    public readonly List<string> keywords = new List<string>();
    public string bannerUnitId, interstitialUnitId, birthday;
    public GoogleGender gender;
    public bool interstitialStarted;
    public int interstitialShows;

    public void Init(string adUnitId) { bannerUnitId = adUnitId; Debug.Log("AdMob: init, banner unit " + adUnitId); }

    public void AddKeyword(string keyword) { keywords.Add(keyword); Debug.Log("AdMob: keyword " + keyword); }

    public void SetGender(GoogleGender value) { gender = value; Debug.Log("AdMob: gender " + value); }

    public void SetBirthday(int year, AndroidMonth month, int day)
    {
        birthday = year + " " + month + " " + day;
        Debug.Log("AdMob: birthday " + birthday);
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner(GADBannerIdFactory.nextId++, anchor, size);
        banners[banner.id] = banner;
        return banner;
    }

    public void DestroyBanner(int id)
    {
        if (banners.Remove(id, out GoogleMobileAdBanner banner))
        {
            banner.Hide();
            Debug.Log("AdMob: banner " + id + " destroyed");
        }
    }

    public void StartInterstitialAd() { interstitialStarted = true; Debug.Log("AdMob: interstitial started"); }

    public void SetInterstisialsUnitID(string id) { interstitialUnitId = id; Debug.Log("AdMob: interstitial unit " + id); }

    public void LoadInterstitialAd()
    {
        Debug.Log("AdMob: interstitial loaded");
        // Reports the load at once. A real ad request finishes later over the network, or fails.
        dispatch("on_interstitial_ad_loaded");
    }

    public void ShowInterstitialAd()
    {
        interstitialShows++;
        Debug.Log("AdMob: interstitial shown (" + interstitialShows + ")");
        // No ad is displayed: the closed event follows the show at once.
        dispatch("on_interstitial_ad_closed");
    }
}

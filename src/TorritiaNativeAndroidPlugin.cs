/*
 * Wraps Android services behind one persistent object: AdMob banners and interstitials, screenshot
 * sharing through share intents, Google Play leaderboards and achievements, and Google Analytics.
 * Most entry points are static and reach that object through instance, so they depend on Awake
 * having run; Awake also initializes AdMob with the banner unit id. Banner rebuilds are rate
 * limited by a countdown that Update lowers each frame. Interstitials are limited by a PlayerPrefs
 * counter. Google Play calls need both the connectedGooglePlay flag and a live connection.
 */
using UnityEngine;

public class TorritiaNativeAndroidPlugin : MonoBehaviour {

	private string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";

	private string interstitialUnitId  = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	
	public bool isRectBanner = false; 
	
	public static TorritiaNativeAndroidPlugin instance;
	
	private static string trackerID = "YOUR_GA_TRACKER_ID";

	private bool recentlyIsRect = false;
	
	public GoogleMobileAdBanner banner;

	public static int timeShowRect = 0;

	public static int timeCallBanner = 0;

	private static float timeCountforResetBanner = 0;

	private bool showHideAdButton = false;

	public GUIStyle admobButtonStyle;

	public float showbuttnHideAdmobDelayTime;

    public float autoHideAdmobTime;
	
	void Awake()
	{
		// The first instance survives scene loads and owns the static instance; any later copy
		// destroys itself, so AdMob is initialized once.
		if(instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;

			SA_Singleton<AndroidAdMobController>.instance.Init(adUnitId);
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}
	}

	private static float baseTime = 30f; 

	public static bool MaybeRectBanner()
	{
		return false;
	}
		
	public static void ShowBanner(bool canRect = true)
	{        
		// Within 30 seconds of the last rebuild, the existing banner is only shown again rather
		// than rebuilt.
		if(timeCountforResetBanner > 0)
		{
			instance.banner.Show();
			return;
		}

		timeCountforResetBanner = baseTime;

		// Removes the banner whose id is one below GADBannerIdFactory.nextId before a new one is
		// created.
		SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(GADBannerIdFactory.nextId-1);
        
  		timeCallBanner ++;

		//banner position
		TextAnchor pos = TextAnchor.LowerCenter;
		
		// Random.Range(0,4) yields 0 to 3, so the banner goes to the top half the time.
		if(Random.Range(0,4) < 2)
		{
			pos = TextAnchor.UpperCenter;
		}
		
			SA_Singleton<AndroidAdMobController>.instance.AddKeyword(GetKeyWord());

		//Gendre
		SA_Singleton<AndroidAdMobController>.instance.SetGender(GetGender());

		//BirthDay
		SA_Singleton<AndroidAdMobController>.instance.SetBirthday(1990, AndroidMonth.FEBRUARY, 12);

		//Banner Size
		GADBannerSize bSize = GADBannerSize.BANNER;
		
		if(Random.Range(0,10) < 7) bSize = GADBannerSize.SMART_BANNER;

		// The medium-rectangle path needs canRect, a high score of at least 2, and no rectangle
		// last time. It also schedules the close button and the automatic replacement.
		if(canRect && GameManager.instance.GetHighScore() >= 2 && instance.recentlyIsRect == false)
		{
			if(MaybeRectBanner())
			{
	            instance.recentlyIsRect = true;
	
				instance.isRectBanner = true;

				instance.Invoke("InvokeShow_HideAdmobBtn", instance.showbuttnHideAdmobDelayTime);

				instance.Invoke("AutoHideAdmob", instance.autoHideAdmobTime);

				bSize = GADBannerSize.MEDIUM_RECTANGLE;
				
				pos = TextAnchor.LowerCenter;
			}
		}
		else 
		{
			// Any normal banner clears the rectangle flags and the close button.
			instance.recentlyIsRect = false;
			
			instance.isRectBanner = false;
			
			instance.showHideAdButton = false;
		}

		instance.banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(pos, bSize);
	}

	void InvokeShow_HideAdmobBtn()
	{
		if(banner.IsOnScreen && GameManager.instance.state == GameManager.GameStates.gameover )
		showHideAdButton = true;
	}

	void InvokeHide_HideAdmobBtn()
	{
		showHideAdButton = false;
	}

    void AutoHideAdmob()
    {
        // A rectangle still on screen at game over is replaced by a normal banner. recentlyIsRect
        // is set afterwards, so the next ShowBanner call skips the rectangle.
        if (isRectBanner && banner.IsOnScreen && GameManager.instance.state== GameManager.GameStates.gameover)
        {
            ShowBanner(false);
        }

        instance.recentlyIsRect = true;
    }
					
	public static void HideBanner()
	{        
		if( instance.banner != null &&  SA_Singleton<AndroidAdMobController>.instance != null )
			instance.banner.Hide();
	}
	
	private static string GetKeyWord()
	{
		string s = "travel";
		
		int i = Random.Range(1, 100);
		
		string[] strs = new string[6]{ "price off", "travel", "Game", "Health", "gift", "promotion"};
		
		// i runs from 1 to 99, so the buckets cover 19, 15, 15, 10, 20 and 20 of the 99 values.
		if(i < 20)
			s = strs[0];
		else if( i < 35)
			s = strs[1];
		else if( i < 50)
			s = strs[2];
		else if( i < 60)
			s = strs[3];
		else if( i< 80)
			s = strs[4];
		else s = strs[5];
		
		return s;
	}
	
	private static GoogleGender GetGender()
	{
		GoogleGender g = GoogleGender.Unknown;
		
		int i = Random.Range(1, 100);
		
		// Of the values 1 to 99, 39 give Female, 10 give Male, and the other 50 leave Unknown.
		if( i < 40 )
			g = GoogleGender.Female;
		else if( i < 50 )
			g = GoogleGender.Male;
		
		return g;
	}
	

	void Update()
	{
		timeCountforResetBanner -= Time.deltaTime;
	}

	void OnGUI()
	{
		if(showHideAdButton)
		{
			// The button side is 1/14 of the larger screen dimension, using integer division: 1920
			// / 14 gives 137 pixels.
			float buttonSize = Screen.width / 14;
           
			if (Screen.height > Screen.width)
			{
				buttonSize = Screen.height / 14;
			}
		
			if (GUI.Button (new Rect (4, 4, buttonSize, buttonSize), "", admobButtonStyle))
			{
				Invoke("InvokeHide_HideAdmobBtn", 0.2f);

				isRectBanner = false;

				HideBanner();
			}
		}

	}
	
		
	public void RequestInterstitial()
	{
		// Each request bumps the PlayerPrefs counter. With the default threshold of 5, requests 1
		// to 4 load nothing, and the 5th resets the count to 0 and starts an interstitial.
		isShowIntertitial = false;

		AddTimeShowInterstitial ();
		
		isShowIntertitial = GetTimeShowInterstitial ();

		if (isShowIntertitial) {
			
						SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd ();
						SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID (interstitialUnitId);
				}
	}
	
	public void ShowInterstitial()
	{
		// Only an interstitial flagged by the last request is shown, and the flag is cleared so it
		// shows once.
		if (isShowIntertitial) {
						isShowIntertitial = false;
						SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd ();
				}
	}
	
	public void BackBtnShowInterstitial()
	{
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd ();
	}
	
	private bool isShowIntertitial; 
	
	public bool GetTimeShowInterstitial (int condistionTime = 5) {
		if (PlayerPrefs.GetInt ("TimeShowInterstitial00") >= condistionTime) {
						PlayerPrefs.SetInt ("TimeShowInterstitial00", 0);
			
			return true;
				}
		
		return false;
	}
	
	void AddTimeShowInterstitial()
	{
		PlayerPrefs.SetInt("TimeShowInterstitial00", PlayerPrefs.GetInt("TimeShowInterstitial00") + 1);
	}
	

	
	private Texture2D screenShoot;
	
	private Texture2D ScreenShoot()
	{
		// Copies the whole screen into a new RGB texture without mipmaps; Apply uploads the read
		// pixels.
		Texture2D Screenshot = new Texture2D(Screen.width , Screen.height , TextureFormat.RGB24 , false);
		
		Screenshot.ReadPixels( new Rect(0 , 0 ,Screen.width , Screen.height) , 0 , 0);
		
		Screenshot.Apply();
		
		return Screenshot;
	}
	
	bool isTakedScreenShoot = false;

	public void TakeScreenShoot()
	{
		// The previous screenshot is destroyed before being replaced, so textures do not
		// accumulate.
		if (screenShoot != null)
			Destroy (screenShoot);

		screenShoot = ScreenShoot ();
		
		isTakedScreenShoot = true;

	}
	
	public void Share(string url)
	{
		// Two string arguments resolve to the private overload below, which takes a screenshot and
		// opens a share intent with no target package.
		Share ("Big Hero Up", "Phew! Check out my score! " + GameManager.instance.GetHighScore() + " Times Up, awesome! #Big #Heo #up " + url);
        
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent(ShareAppEventName + "Share", "Share", ShareAppEventName + "Share Share");
    }
	
	private string ShareAppEventName = "BigHeroUp";
	
	public void ShareFacebook(string url)
	{
		string caption = "Big Hero Up" ;
		
		string message = "Phew! Check out my score! " + GameManager.instance.GetHighScore() + " Times Up, awesome! #Big #Heo #up " + url;
		
		TakeScreenShoot ();
	
		if (isTakedScreenShoot) 
			AndroidSocialGate.StartShareIntent (caption, message, screenShoot, "facebook.katana");
        
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent(ShareAppEventName + "ShareFB", "ShareFB", ShareAppEventName + "Share ShareFB");
    }
		
	private void Share(string caption, string message)
	{
		TakeScreenShoot ();
		
		if (isTakedScreenShoot) {
						AndroidSocialGate.StartShareIntent (caption, message, screenShoot, "");
		}
        
	}
	
	public static bool connectedGooglePlay = false;
	
	public static void LoginGooglePlay()
	{
		// A connection is only attempted when the network is reachable.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			
			SA_Singleton<GooglePlayConnection>.instance.connect ();
		}
	}
	
	public static void ShowLeaderboard(string leaderboardID)
	{
		// If either the flag or the connected-state check fails, the call is dropped silently; the
		// same holds for the three methods below.
		if (!connectedGooglePlay)
						return;
		
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById (leaderboardID);
	}
	
	public static void SubmitScore(string leaderboardID, int score)
	{
		if (!connectedGooglePlay)
			return;

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(leaderboardID, score);
	}
	
	public static void ShowAchievements()
	{
		if (!connectedGooglePlay)
			return;
		
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
	}
	
	public static void UnlockAchievement(string AchievementID)
	{
		if (!connectedGooglePlay)
						return;
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById (AchievementID);
	}	
	
	public static void StartGoogleAnalytics()
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking ();
		SA_Singleton<AndroidGoogleAnalytics>.instance.SetTrackerID (trackerID);
	}
	
	public static void LogSceenToGoogleAnalytics(string sceenName)
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendView (sceenName);
	}
	
}

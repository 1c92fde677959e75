/*
 * GameUI drives the gameplay scene's score display, end-of-game board and settings buttons. Awake
 * publishes the instance statically for other scripts. Each frame Update compares its cached score
 * with GameManager's and animates changes. At game over, ShowBtnWhenGameOver runs a chain of timed
 * Invoke calls: the board first, then the buttons, then the back button. Sound and vibration
 * toggles save their state through PlayerPrefs and GameManager.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    [SerializeField]
    TextMesh Score;
    [SerializeField]
    TextMesh scoreEndGame;
    [SerializeField]
    TextMesh bestEndGame;

    /// <summary>
    /// Set in Awake to whichever GameUI wakes last; a second instance would replace it without any
    /// check.
    /// </summary>
    public static GameUI instance;
    [SerializeField]
    Transform buttons, NomalButtonsGroup, HighScoreButtonsGroup, tutorual, boardEndGame, sharebtn, camerabtn, backBtn;
    [SerializeField]
    Transform onSoundBtn;
    [SerializeField]
    Transform ofSoundBtn, onVibrateBtn, offVibrateBtn;
    [SerializeField]
    AudioListener myListener;

    int score;

    /// <summary>
    /// Seconds since the score last changed. Starting at 2 means the first change is not treated as
    /// a quick follow-up.
    /// </summary>
    float timeLastUpdate = 2;

    string url = "https://play.google.com/store/apps/details?id=me.selnoria.bigheroup";

    [SerializeField]
    public CameraController CameraController;

    [SerializeField]
    Transform newHighScoreText;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Only the muted case is applied here, so with sound on the toggle buttons keep the active
        // state the scene gave them.
        if (!GetAudioState())
        {
            SoundChange(false);
        }
        VibrateChange(GameManager.isVibrateState());
        camerabtn.gameObject.SetActive(false);
        Score.text = GameManager.instance.score + "";

    }

    // Update is called once per frame
    void Update()
    {
        timeLastUpdate += Time.deltaTime;
        if (score != GameManager.instance.score)
            UpdateScoreText();
        // Keeps the timer bounded; resetting to 2 keeps it above the one-second threshold that
        // UpdateScoreText checks.
        if (timeLastUpdate > 10)
            timeLastUpdate = 2;
	}

    void UpdateScoreText()
    {
        // The text is written here only when a change comes under a second after the previous one.
        // For example, changes at t=5.0 and t=5.4 give 0.4 < 1, so the second change writes the
        // text, while a change after a pause only starts the animation.
        if (timeLastUpdate < 1)
        {
            Score.text = GameManager.instance.score + "";
        }
        timeLastUpdate = 0;
        score = GameManager.instance.score;
        Score.gameObject.GetComponent<Animator>().SetBool("addScore", true);
    }

    public void ShowNewHideScoreEffect(float delayTime = 3f)
    {
        // Invoke finds its target by name, so renaming ShowNewHideScoreEffectInvoke silently
        // breaks the delayed call.
        Invoke("ShowNewHideScoreEffectInvoke", delayTime);
    }

    void ShowNewHideScoreEffectInvoke()
    {
        newHighScoreText.gameObject.SetActive(true);
        SoundsController.instance.success_Sound.Play();
    }

    public void StartNewGame()
    {
        Debug.Log("Start New Game .... do something");
        Invoke("LoadNewGame", 0.4f);
    }

    void LoadNewGame()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Private handlers like this have no caller in this class; JPUIButton can reach them by name
    /// through SendMessage.
    /// </summary>
    void CameraBtn()
    {
        DemoEveryplugin.instance.ShowClips();
    }

    void AchievementsBtn()
    {
        AchievementsController.ShowAchivements();
    }

    void OnSound()
    {
        SoundChange(true);
    }

    void OfSound()
    {
        SoundChange(false);
    }

    void OnVibrate()
    {
        VibrateChange(true);
        Handheld.Vibrate();
    }

    void OffVibrate()
    {
        VibrateChange(false);
    }

    void ShareBtn()
    {
        TorritiaNativeAndroidPlugin.instance.Share(url);
        GameStatesSave.UpdateTimeShareFaceBook();
    }

    void Backbtn()
    {
        TorritiaNativeAndroidPlugin.instance.BackBtnShowInterstitial();
        Invoke("InvockBackbtn", .25f);
    }

    void InvockBackbtn()
    {
        Application.LoadLevel("menu");
    }

    void FacebookBtn()
    {
        TorritiaNativeAndroidPlugin.instance.ShareFacebook(url);
        GameStatesSave.UpdateTimeShareFaceBook();
    }

    void SoundChange(bool active)
    {

        if (!active)
        {
            // Muting moves the listener 1000 units below its parent rather than disabling it;
            // Vector3.zero restores it.
            myListener.transform.localPosition = Vector3.up * -1000;
        }
        else
            myListener.transform.localPosition = Vector3.zero;



        onSoundBtn.gameObject.SetActive(active);
        ofSoundBtn.gameObject.SetActive(!active);

        int iState = 0;//default on
        if (!active)
            iState = 1;// off
        // Menu writes the same key, so the choice carries between scenes: 0 means on and 1 means
        // off.
        PlayerPrefs.SetInt("AudioState", iState);
    }

    void VibrateChange(bool active)
    {
        onVibrateBtn.gameObject.SetActive(active);
        offVibrateBtn.gameObject.SetActive(!active);
        GameManager.SetVibrateState(active);
    }

    /// <summary>
    /// A missing key reads as 0, so sound counts as on until the player turns it off.
    /// </summary>
    bool GetAudioState()// iState =0 active
    {
        if (PlayerPrefs.GetInt("AudioState", 0) == 0)
            return true;
        else
            return false;
    }



    public void Leaderboard()
    {
        TorritiaNativeAndroidPlugin.ShowLeaderboard("YOUR_LEADERBOARD_ID");
        Debug.Log("Show leaderboard....");
    }

    public void HideTutorual()
    {
        tutorual.gameObject.SetActive(false);
    }

    public bool GetCameraStateEffectIsRuning()
    {
        return CameraController.isCameraEffectRuning;
    }

    public void DoCameraEffectWhenGameOver()
    {
        CameraController.CameraGameoverEffect();
    }

    public void ShowBtnWhenGameOver(float delay = 1.5f)
    {
        // With the default 1.5 s delay, the board appears 1.5 s after this call and the buttons
        // appear 0.7 s later, at 2.2 s.
        Invoke("_ShowBtnWhenGameOver", delay);
    }

    void _ShowBtnWhenGameOver()
    {
        Invoke("InvokeButtons", 0.7f);
        boardEndGame.gameObject.SetActive(true);
        scoreEndGame.text = "Score: " + GameManager.instance.score;
        bestEndGame.text = "Best: " + GameManager.instance.GetHighScore();
        // With a rectangle banner the back button waits 6 s before appearing. Otherwise it shows
        // at once, and the interstitial is requested in both cases.
        if (TorritiaNativeAndroidPlugin.instance.isRectBanner)
        {
            Invoke("InvockShowBackBtn", 6f);
        }
        else
            backBtn.transform.gameObject.SetActive(true);
        TorritiaNativeAndroidPlugin.instance.ShowInterstitial();

    }

    void InvockShowBackBtn()
    {
        backBtn.transform.gameObject.SetActive(true);
    }

    public void InvokeButtons()
    {
        buttons.gameObject.SetActive(true);
        // Exactly one of the two groups ends up active, chosen by whether this run set a new high
        // score.
        if (GameManager.instance.isGotHighScore)
        {
            HighScoreButtonsGroup.gameObject.SetActive(true);
            NomalButtonsGroup.gameObject.SetActive(false);
        }
        else
        {
            HighScoreButtonsGroup.gameObject.SetActive(false);
            NomalButtonsGroup.gameObject.SetActive(true);
        }
    }
}

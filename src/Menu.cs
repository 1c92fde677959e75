/*
 * Controls the menu scene. On start it either plays or pauses its music, requests a Google Play
 * login and applies a saved mute setting. Its buttons can start the gameplay scene, show a
 * leaderboard or toggle sound.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{

    #region SoundMenu

    public AudioListener myListener;
    public Transform onSoundBtn;
    public Transform ofSoundBtn;

    public AudioSource myMusic;

    #endregion

    // Use this for initialization
    void Start()
    {
        GameObject myMusicO = GameObject.Find("myMusicO");
        // If an object named myMusicO already exists, this scene's own music is paused instead of
        // played.
        if (myMusicO != null)
            myMusic.Pause();
        else
            myMusic.Play();
        TorritiaNativeAndroidPlugin.LoginGooglePlay();
        if (!GetAudioState())
        {
            SoundChange(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Uses the same mute scheme as GameUI: the listener moves 1000 units down, and AudioState is
    /// stored as 1 for off and 0 for on.
    /// </summary>
    void SoundChange(bool active)
    {

        if (!active)
        {
            myListener.transform.localPosition = Vector3.up * -1000;
        }
        else
            myListener.transform.localPosition = Vector3.zero;



        onSoundBtn.gameObject.SetActive(active);
        ofSoundBtn.gameObject.SetActive(!active);

        int iState = 0;//default on
        if (!active)
            iState = 1;// off
        PlayerPrefs.SetInt("AudioState", iState);
    }


    bool GetAudioState()// iState =0 active
    {
        if (PlayerPrefs.GetInt("AudioState", 0) == 0)
            return true;
        else
            return false;
    }


    public void StartNewGame()
    {
        Debug.Log("Start New Game .... do something");
        Invoke("LoadNewGame", 0.3f);
    }

    void LoadNewGame()
    {
        Application.LoadLevel("gameplay");
    }

    void Leaderboard()
    {
        TorritiaNativeAndroidPlugin.ShowLeaderboard("YOUR_LEADERBOARD_ID");
    }

    void OnSound()
    {
        SoundChange(true);
    }

    void OfSound()
    {
        SoundChange(false);
    }

}

/*
 * Drives the start screen: on Start it loads the saved game, applies the stored mute setting,
 * shows the high score and sends Firebase Analytics events and default user properties. Its public
 * methods log an event and then load scene 1 to play or scene 2 for instructions, or toggle and
 * save the mute setting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;

public class EnteranceActions : MonoBehaviour {

    public Text highScoreText;
    public Text maxBallCountText;

    private bool isMute;
    public Button soundButton;
    private AudioSource audioSource;
    public AudioClip buttonSound;

    [HideInInspector]
    public SaveGame myGame = new SaveGame();


    // Use this for initialization
    void Start () {
        myGame.Load();
        isMute = myGame.IsMute;
        SoundOnOff();

        highScoreText.text = myGame.HighScore.ToString();
        audioSource = GetComponent<AudioSource>();

        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.LogEvent("StartScene", "EnteranceActions", "Enter");
        FirebaseAnalytics.SetCurrentScreen("StartScene", "EnteranceActions");

        FirebaseAnalytics.SetUserProperty("Point", "0");
        FirebaseAnalytics.SetUserProperty("Level", "1");
        FirebaseAnalytics.SetUserProperty("Time", "30sn");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void StartGame()
    {
        // Log an event with a numeric parameter.
        FirebaseAnalytics.LogEvent("StartGameAction", "Levet", 1);
        FirebaseAnalytics.LogEvent("StartGameAction", "StartGameButton", "StartGame");
        SceneManager.LoadScene(1);
    }

    public void HowtoPlay() {
        FirebaseAnalytics.LogEvent("HowtoPlayGame", "HowtoPlayButton", "HowtoPlay");
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// The new setting is saved straight away, so it survives to the next launch.
    /// </summary>
    public void ToggleSoundOnOff(){
        isMute = !isMute;
        SoundOnOff();
        myGame.IsMute = isMute;
        myGame.Save();
        FirebaseAnalytics.LogEvent("SoundSettings", "ToggleSound", isMute.ToString());
    }

    public void PlayButtonSound() {
        audioSource.PlayOneShot(buttonSound, 1f);
    }
    
    /// <summary>
    /// Muting sets the global AudioListener volume to 0, which silences every sound in the scene,
    /// and swaps the button sprite loaded from Resources.
    /// </summary>
    private void SoundOnOff() {
        Image ig = soundButton.GetComponent<Image>();
        if(isMute){
            ig.sprite = Resources.Load<Sprite>("Sprites/SoundOff");
            AudioListener.volume = 0;
        } else {
            ig.sprite = Resources.Load<Sprite>("Sprites/SoundOn");
            AudioListener.volume = 1;
        }
    }
}

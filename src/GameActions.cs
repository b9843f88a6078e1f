/*
 * Runs one timed, level-based session of the game scene. Update counts whole seconds down from
 * timer. When a round's time runs out, it either advances the level or ends the game. A level-up
 * raises the cumulative target, the number range and the color count handed to Boxer. Score is
 * added through the public SetScore. Progress, high score and mute state are kept in the shared
 * SaveGame instance. After game over, one second chance is offered through BannerLoader's rewarded
 * video; Update polls its outcome each frame and routes it to SuccessRewardVideo or
 * FailsRewardVideo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameActions: MonoBehaviour {
    [Header ("Text Labels")]
    public Text ScoreText;
    public Text TimeText;
    public Text TargetText;

    [Header("Windows")]
    public RectTransform GameOverWindow;
    public RectTransform GamePauseWindow;

    [Header("Other Text")]
    public Text GU_TimeText;
    public Text GO_ScoreText;
    public Text GO_BestScoreText;

    public Text PS_ScoreText;
    public Text PS_BestScoreText;

    [Header("Buttons")]
    public Button soundButton;

    public Button GO_SecondChanceButton;
    public Button GO_TapToContinueButton;
    public Button GO_HomeButton;
    public Button GO_NewGameButton;

    public AudioClip last4Second;
    public AudioClip bonusSound;
    public AudioClip buttonSound;

    BannerLoader bannerLoader;
    Boxer boxer;

    /// <summary>
    /// Loaded in Start and written by SaveGame, ToggleSoundOnOff and the second-chance logic; it
    /// carries the high score, the mute flag and LastChanceUsed.
    /// </summary>
    [HideInInspector] public SaveGame myGame = new SaveGame();
    /// <summary>
    /// Fraction of a second gathered since the last tick; it is reset to 0 on each tick, so any
    /// excess over one second is dropped.
    /// </summary>
    float elapsed;
    /// <summary>
    /// Seconds left in the current round; it counts down to -1, and that tick ends the round.
    /// </summary>
    int timer = 30;

    [HideInInspector] public int minNumber = 1;
    [HideInInspector] public int maxNumber = 10;

    int point;
    int target;
    int level;

    [HideInInspector] public bool gamePaused;
    public bool isGameOver;

    /// <summary>
    /// Each level-up adds targetFirst + targetRange * level onto the previous target; timeRange is
    /// the round length restored on each level-up.
    /// </summary>
    int targetFirst = 50;
    int targetRange = 25;
    int timeRange = 30;
    AudioSource audioSource;
    bool isMute;


    void Awake() {
    }

    void Start() {
        bannerLoader = GetComponent<BannerLoader>();
        audioSource = GetComponent<AudioSource>();

        // maxNumber starts at 5 here, while SetLevelNumbers assigns 4 for levels below 5 from the
        // first level-up on.
        minNumber = 1; maxNumber = 5;
        target = 0;
        level = 0;

        boxer = GetComponent<Boxer>();
        boxer.main = this;
        boxer.GenerateBoxContainers();
        boxer.GenerateInitialBoxes(1);
        boxer.SetLevelBonusCount(level + 1);

        // With target 0 and level 0, the first target is 0 + 50 + 25 * 0 = 50.
        SetTarget();
        //First Setup

        myGame.Load();
        // Each scene start is a new run, so a second chance used in an earlier one is not carried over.
        myGame.LastChanceUsed = false;
        // The saved mute state is applied to the button sprite and AudioListener.volume before
        // play starts.
        isMute = myGame.IsMute;
        SoundButtonOnOff();

        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("GameScene", "GameActions");
        Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "GameActions", "Start");
    }


    void Update() {
        if (!gamePaused) {
            elapsed += Time.deltaTime;
            if (elapsed >= 1) {
                timer--;
                elapsed = 0;

                // The -1 check runs before SetTimer in the same frame, and CheckAndMakeNewLevel
                // sets timer to timeRange or 0, so -1 is never shown; a 30-second round takes 31
                // ticks, with 000 visible for a full second.
                if (timer == -1) {
                    CheckAndMakeNewLevel();
                }
                else if (timer == 4) {
                    // At 4 seconds left the alarm sounds only if the target is not yet reached.
                    CheckTimeAndSetAlarm();
                }
            }
            SetTimer(timer);
        }

        // Polled outside the pause check because game over leaves gamePaused true while the video
        // plays; clearing the flag first handles each completion once.
        if (bannerLoader.isRewardComplete) {
            bannerLoader.isRewardComplete = false;
            if (bannerLoader.isRewardSuccess) {
                SuccessRewardVideo();
            }
            else {
                FailsRewardVideo();
            }
        }

    }

    /// <summary>
    /// Backgrounding the app opens the pause window and saves, unless the game is already over.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            PauseGame();
        }
    }

    /// <summary>
    /// score is a delta added to the running total, not a new total.
    /// </summary>
    public void SetScore(int score) {
        point = point + score;
        ScoreText.text = point.ToString();
    }

    public void UpBonusCount() {
        // Always passes 2, whatever the level; only Start uses level + 1.
        boxer.SetLevelBonusCount(2);
    }

    public void ResetScore() {
        point = 0;
        ScoreText.text = point.ToString();
    }

    public int GetLevel() {
        return level;
    }

    //******************** Timer+Level

    void SetTimer(int time) {
        TimeText.text = GetTimeExtraZero(time) + time.ToString();
    }

    void ResetTimer() {
        timer = 0;
        TimeText.text = GetTimeExtraZero(timer) + timer.ToString();
    }

    void CheckTimeAndSetAlarm() {
        if (!IsTargetCaught()) {
            PlayLastFourSeconds();
            GU_TimeText.color = Color.red;
        }
    }

    /// <summary>
    /// Runs on the -1 tick, and reaching the target exactly counts. Example at level 0 with target
    /// 50: 50 points gives level 1, 30 seconds and target 50 + 50 + 25 = 125, while 49 points ends
    /// the game.
    /// </summary>
    void CheckAndMakeNewLevel() {
        if (IsTargetCaught()) {
            GU_TimeText.color = Color.white;
            level++;
            timer = timeRange;
            UpBonusCount();
            SetTarget();
            SetLevelNumbers();
            SetLevelColorCount();

            Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "LevelUp", "CheckAndMakeNewLevelMethod");
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Point", point.ToString());
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Level", level.ToString());
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Time", timer.ToString());
        }
        else {
            timer = 0;
            GameOver();
        }
    }

    public void SetTarget() {
        // The target is cumulative: 50, 125, 225, 350 for levels 0 to 3.
        target += targetFirst + targetRange * level;
        TargetText.text = target.ToString();
    }

    /// <summary>
    /// Levels 0-4 give 4, 5-8 give 6, 9-11 give 8, and 12 and above give 10.
    /// </summary>
    void SetLevelNumbers() {
        if (level < 5) {
            maxNumber = 4;
        }
        else if (level >= 5 && level < 9) {
            maxNumber = 6;
        }
        else if (level >= 9 && level < 12) {
            maxNumber = 8;
        }
        else {
            maxNumber = 10;
        }

    }

    /// <summary>
    /// Levels 0-1 use 6 colors, 2-3 use 7, 4-5 use 8, and 6 and above use 9.
    /// </summary>
    void SetLevelColorCount() {
        if (level < 2) {
            boxer.ColorCount = 6;
        }
        else if (level >= 2 && level < 4) {
            boxer.ColorCount = 7;
        }
        else if (level >= 4 && level < 6) {
            boxer.ColorCount = 8;
        }
        else {
            boxer.ColorCount = 9;
        }
    }

    bool IsTargetCaught() {
        bool returnValue = true;
        if (point < target)
            returnValue = false;
        return returnValue;
    }

    //*********Play****

    void PlayLastFourSeconds() {
        audioSource.PlayOneShot(last4Second, 1f);
    }

    public void PlayBonusSound() {
        audioSource.PlayOneShot(bonusSound, 1f);
    }

    public void PlayButtonSound() {
        audioSource.PlayOneShot(buttonSound, 1f);
    }

    /// <summary>
    /// Left-pads a count to three digits, e.g. 7 gets "00" and reads 007, 45 reads 045; 100 or more
    /// gets no padding, and negative counts get "00".
    /// </summary>
    public static string GetTimeExtraZero(int count) {
        if (count < 10) {
            return "00";
        }
        else if (count < 100) {
            return "0";
        }
        else {
            return string.Empty;
        }
    }

    public void ReloadGame() {
        // Loads scene build index 1; GoHome loads index 0.
        SceneManager.LoadScene(1);

    }

    public void GoHome() {
        SceneManager.LoadScene(0);
    }
    //*********GameOver+Pause

    public void GameOver() {

        Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "GameOver", "GameOverMethod");
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Point", point.ToString());
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Level", level.ToString());
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Time", timer.ToString());
        gamePaused = true;
        Debug.Log("Game OVER");
        GameOverAct();
    }

    /// <summary>
    /// SaveGame runs before the best score label is filled, so a high score set in this run already
    /// shows as the best.
    /// </summary>
    void GameOverAct() {
        SaveGame();
        CheckSecondChance();
        OpenGameOverWindow(true);
        gamePaused = true;
        isGameOver = true;
        GO_ScoreText.text = point.ToString();
        GO_BestScoreText.text = myGame.HighScore.ToString();
    }

    /// <summary>
    /// Clears score, shown time and level; gamePaused and isGameOver stay as game over left them,
    /// so the countdown does not resume.
    /// </summary>
    void GameOverAfterSecondChance() {
        ResetScore();
        ResetTimer();
        level = 0;
    }

    public void PauseGame() {
        gamePaused = true;
        // gamePaused is set even after game over, but the pause window and the save are skipped
        // then.
        if (!isGameOver) {
            // Re-applies the stored mute state to the sprite and AudioListener.volume.
            SoundButtonOnOff();
            PS_BestScoreText.text = myGame.HighScore.ToString();
            PS_ScoreText.text = point.ToString();
            GamePauseWindow.gameObject.SetActive(true);
            gamePaused = true;
            SaveGame();

            Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "GamePaused", "GamePausedMethod");
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Point", point.ToString());
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Level", level.ToString());
            Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Time", timer.ToString());
        }
    }

    public void RePlayGame() {
        // The countdown resumes with the partly filled elapsed value left as it was when paused.
        gamePaused = false;
        GamePauseWindow.gameObject.SetActive(false);
        Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "RePlayGame", "RePlayGameMethod");
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Point", point.ToString());
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Level", level.ToString());
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty("Time", timer.ToString());

    }

    void OpenGameOverWindow(bool value) {
        GameOverWindow.gameObject.SetActive(value);
    }

    /// <summary>
    /// Level and maxNumber are each written to two save fields; the high score only changes when
    /// strictly beaten.
    /// </summary>
    public void SaveGame() {
        myGame.GameLevelId = level;
        myGame.MaxNumber = maxNumber;
        myGame.LevelId = level;
        myGame.GamePoint = point;
        myGame.GameTimeCount = timer;
        myGame.GameMaxNumber = maxNumber;
        if (myGame.HighScore < myGame.GamePoint) {
            myGame.HighScore = myGame.GamePoint;
        }
        myGame.IsSavedGame = true;
        myGame.Save();
    }

    public void ToggleSoundOnOff() {
        isMute = !isMute;
        SoundButtonOnOff();
        myGame.IsMute = isMute;
        // The mute state is saved at once, without going through SaveGame.
        myGame.Save();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "ChangeSound", "ToggleSoundOnOffMethod");
    }

    void SoundButtonOnOff() {
        // AudioListener.volume is global, so muting silences every source, including the
        // PlayOneShot calls here; sprites load by path from Resources.
        Image ButtonImage = soundButton.GetComponent<Image>();

        if (isMute) {
            ButtonImage.sprite = Resources.Load<Sprite>("Sprites/SoundOff");
            AudioListener.volume = 0;
        }
        else {
            ButtonImage.sprite = Resources.Load<Sprite>("Sprites/SoundOn");
            AudioListener.volume = 1;
        }
    }

    void HideSecondChanceButton() {
        // These two swaps keep the second-chance pair and the new game/home pair from ever showing
        // together.
        GO_NewGameButton.gameObject.SetActive(true);
        GO_HomeButton.gameObject.SetActive(true);
        GO_SecondChanceButton.gameObject.SetActive(false);
        GO_TapToContinueButton.gameObject.SetActive(false);
    }

    void ShowSecondChanceButton() {
        GO_NewGameButton.gameObject.SetActive(false);
        GO_HomeButton.gameObject.SetActive(false);
        GO_SecondChanceButton.gameObject.SetActive(true);
        GO_TapToContinueButton.gameObject.SetActive(true);
    }

    void CheckSecondChance() {
        // Offered only if no second chance was used this run and bannerLoader.faildRewardLoad is
        // below 8; otherwise the flag is cleared and saved, so the next run starts with it
        // available.
        if (!(myGame.LastChanceUsed) && bannerLoader.faildRewardLoad<8) {  //IS SHOWED
            ShowSecondChanceButton();
        }
        else {
            HideSecondChanceButton();
            myGame.LastChanceUsed = false;
            SaveGame();
        }
    }

    //*********REWARBD_BANNER
    public void StartRewardBanner() {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "SecondChanceButtonClick", "StartRewardBannerMethod");
        // The outcome does not return here; Update picks it up through
        // bannerLoader.isRewardComplete.
        bannerLoader.ShowRewardVideo();
    }

    public void FailsRewardVideo() {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "StopedRewardVideoFromPlayer", "FailsRewardVideoMethod");
        // The game-over window stays open, now showing the new game and home buttons.
        GamePauseWindow.gameObject.SetActive(false);
        HideSecondChanceButton();
        GameOverAfterSecondChance();

    }

    public void SuccessRewardVideo() {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("GameScene", "CompleteRewardVideoFromPlayer", "SuccessRewardVideoMethod");
        GameOverWindow.gameObject.SetActive(false);
        GamePauseWindow.gameObject.SetActive(false);

        // Setting the flag before saving makes a later game over in this run skip the offer; play
        // resumes at 015 with score, level and target unchanged.
        myGame.LastChanceUsed = true;
        SaveGame();

        gamePaused = false;
        isGameOver = false;
        GU_TimeText.color = Color.white;
        timer = 15;
        SetTimer(timer);

    }
}

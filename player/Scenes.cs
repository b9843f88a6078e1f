// The host's part: the three scenes by build index, made as their scene files would hold them
// (0 start, 1 game, 2 how to play).
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] Names = { "start", "game", "how to play" };
    /// <summary>World centre of board cell (0, 0).</summary>
    public static readonly Vector3 BoardOrigin = new Vector3(-2.5f, 3, 0);
    public static int Current;

    public static void Build(int index)
    {
        Current = index;
        Camera camera = Make("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 6;
        if (index == 0)
            BuildStart();
        else if (index == 1)
            BuildGame();
        else
            BuildHowToPlay();
    }

    static void BuildStart()
    {
        GameObject screen = Make("Enterance");
        screen.AddComponent<AudioSource>();
        EnteranceActions start = screen.AddComponent<EnteranceActions>();
        start.buttonSound = Clip("button");
        start.highScoreText = Label("HighScore", null, "0");
        start.maxBallCountText = Label("MaxBallCount", null, "0");
        Press("Start", null, start.StartGame, start.PlayButtonSound);
        Press("HowToPlay", null, start.HowtoPlay, start.PlayButtonSound);
        start.soundButton = Press("Sound", null, start.ToggleSoundOnOff, start.PlayButtonSound);
        start.soundButton.gameObject.AddComponent<Image>();
    }

    static void BuildHowToPlay()
    {
        GameObject screen = Make("HowtoPlay");
        screen.AddComponent<AudioSource>();
        HowtoPlayActions howto = screen.AddComponent<HowtoPlayActions>();
        howto.buttonSound = Clip("button");
        Press("Home", null, howto.GotoHome, howto.PlayButtonSound);
    }

    static void BuildGame()
    {
        // Prefabs are kept under an inactive object, so they take no part in the scene.
        Transform assets = Make("Prefabs").transform;
        assets.gameObject.SetActive(false);

        GameObject main = Make("Game");
        main.AddComponent<AudioSource>();
        GameActions game = main.AddComponent<GameActions>();
        Boxer boxer = main.AddComponent<Boxer>();
        main.AddComponent<BannerLoader>();
        game.last4Second = Clip("alarm");
        game.bonusSound = Clip("bonus");
        game.buttonSound = Clip("button");

        boxer.maxCol = 6;
        boxer.maxRow = 7;
        boxer.ColorCount = 6;
        boxer.colorList = "ABCDEFGHI".Select(c => Resources.Load<Sprite>("Sprites/Boxes/" + c)).ToList();
        boxer.gameArea = Make("GameArea").transform;
        boxer.gameArea.position = BoardOrigin;
        // A solid floor right under the bottom row's bubbles.
        Collider("Floor", boxer.gameArea, false, new Vector2(6, 1)).transform.localPosition = new Vector3(2.5f, -6.935f, 0);

        GameObject bubble = Collider("Box", assets, false, new Vector2(1, 0.99f)).gameObject;
        bubble.tag = "BOX";
        bubble.AddComponent<SpriteRenderer>();
        bubble.AddComponent<AudioSource>();
        bubble.AddComponent<Rigidbody2D>();
        Box box = bubble.AddComponent<Box>();
        box.bubbleSound = Clip("bubble");
        box.centerPoint = Make("CenterPoint", bubble.transform).transform;
        box.numberTransform = Make("Number", bubble.transform).transform;
        box.numberTransform.gameObject.AddComponent<SpriteRenderer>();
        boxer.boxRef = bubble;

        boxer.containerRef = Collider("Container", assets, true, new Vector2(0.5f, 0.5f)).gameObject;
        boxer.containerRef.AddComponent<BoxContainer>();

        boxer.pointer = Collider("Pointer", null, true, new Vector2(0.2f, 0.2f)).gameObject;
        boxer.pointer.tag = "POINTER";
        boxer.pointer.transform.position = new Vector3(0, -10, -1);
        boxer.pointer.AddComponent<SpriteRenderer>();
        Pointer pointer = boxer.pointer.AddComponent<Pointer>();
        pointer.linePref = Make("Line", assets);
        pointer.linePref.AddComponent<LineRenderer>();
        pointer.displayer = Make("SumDisplay", assets);
        GameObject sum = Make("Sum", pointer.displayer.transform);
        sum.AddComponent<TextMesh>();
        sum.AddComponent<MeshRenderer>();

        game.ScoreText = Label("Score", null, "0");
        game.TimeText = game.GU_TimeText = Label("Time", null, "030");
        game.TargetText = Label("Target", null, "0");
        Press("Pause", null, game.PauseGame, game.PlayButtonSound);

        game.GamePauseWindow = Window("PauseWindow");
        game.PS_ScoreText = Label("PS_Score", game.GamePauseWindow, "0");
        game.PS_BestScoreText = Label("PS_BestScore", game.GamePauseWindow, "0");
        Press("Resume", game.GamePauseWindow, game.RePlayGame, game.PlayButtonSound);
        game.soundButton = Press("Sound", game.GamePauseWindow, game.ToggleSoundOnOff, game.PlayButtonSound);
        game.soundButton.gameObject.AddComponent<Image>();

        game.GameOverWindow = Window("GameOverWindow");
        game.GO_ScoreText = Label("GO_Score", game.GameOverWindow, "0");
        game.GO_BestScoreText = Label("GO_BestScore", game.GameOverWindow, "0");
        game.GO_SecondChanceButton = Press("SecondChance", game.GameOverWindow, game.StartRewardBanner, game.PlayButtonSound);
        game.GO_TapToContinueButton = Press("TapToContinue", game.GameOverWindow, game.FailsRewardVideo, game.PlayButtonSound);
        game.GO_HomeButton = Press("Home", game.GameOverWindow, game.GoHome, game.PlayButtonSound);
        game.GO_NewGameButton = Press("NewGame", game.GameOverWindow, game.ReloadGame, game.PlayButtonSound);
        game.GamePauseWindow.gameObject.SetActive(false);
        game.GameOverWindow.gameObject.SetActive(false);
    }

    static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    static BoxCollider2D Collider(string name, Transform parent, bool isTrigger, Vector2 size)
    {
        BoxCollider2D collider = Make(name, parent).AddComponent<BoxCollider2D>();
        collider.isTrigger = isTrigger;
        collider.size = size;
        return collider;
    }

    static RectTransform Window(string name)
    {
        return Make(name).AddComponent<RectTransform>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button does its action, then plays its screen's button sound.</summary>
    static Button Press(string name, Transform parent, UnityAction action, UnityAction sound)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(action);
        button.onClick.AddListener(sound);
        return button;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}

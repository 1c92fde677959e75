// The engine's part of the game: builds each scene's objects in code, as the scene file would
// hold them, with every field the scene sets, and plays the animation events that the clips
// would send.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the engine for the command loop. Start builds a fresh engine, and every command that lets
/// time pass ends in Step. Step runs one EngineHost frame and then stands in for the animation
/// clips of the ScoreAnimation and ToolAutoDestroy objects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Holds the Time.time of the first Step that found each effect active. The entry is taken out
    /// in the same Step that calls DestroyMe.
    /// </summary>
    static readonly Dictionary<ToolAutoDestroy, float> effectStarts = new Dictionary<ToolAutoDestroy, float>();

    /// <summary>A fresh engine with the three scenes, and the login scene loaded.</summary>
    public static void Start()
    {
        // Reset drops every object, pref and input of an earlier run. The effect table is cleared
        // as well, because its keys are components of those dropped objects.
        EngineHost.Reset();
        effectStarts.Clear();
        EngineHost.RegisterScene("login", Login);
        EngineHost.RegisterScene("menu", Menu);
        EngineHost.RegisterScene("gameplay", Gameplay);
        // LoadLevel only marks the level as pending. The Step below runs the frame whose end
        // builds the login objects and calls their Awake; their Start waits for the next frame.
        Application.LoadLevel("login");
        Step();
    }

    public static void Step()
    {
        EngineHost.Frame();
        // Stands in for the score clip's event. Every active ScoreAnimation whose Animator has
        // addScore set gets UpdateScore and then StopAnimation in the same frame the bool was
        // seen.
        foreach (ScoreAnimation score in All<ScoreAnimation>().Where(s => s.GetComponent<Animator>().GetBool("addScore")))
        {
            score.UpdateScore();
            score.StopAnimation();
        }
        // All returns a list made before the loop, so DestroyMe inside the loop does not disturb
        // the iteration.
        foreach (ToolAutoDestroy effect in All<ToolAutoDestroy>())
        {
            // A fish swims for 4 s, a bubble pops in 1 s.
            float clip = effect.transform.parent.name.StartsWith("fish") ? 4f : 1f;
            // The first sighting only records the start. With a 1 s clip, a bubble first seen at
            // 2.00 s is destroyed by the first Step at least 1 s later. Remove is true for a
            // recorded key, so it only drops the entry before DestroyMe runs.
            if (!effectStarts.ContainsKey(effect))
                effectStarts[effect] = Time.time;
            else if (Time.time - effectStarts[effect] >= clip && effectStarts.Remove(effect))
                effect.DestroyMe();
        }
    }

    public static void Wait(float seconds)
    {
        // The frame count is seconds divided by the fixed 0.02 s step, rounded: "wait 1" plays 50
        // frames. A time under 0.01 s, or a negative one, plays none.
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            Step();
    }

    public static void Touch()
    {
        // The touch lasts one frame, because EngineHost clears the touches at the end of Frame.
        // Only that frame's Update sees it.
        EngineHost.Touch();
        Step();
    }

    public static bool Click(string name)
    {
        // Sends OnMouseUp straight away without running a frame. Whatever the handler leaves for
        // Update or a coroutine shows up only after the next wait or touch.
        GameObject button = GameObject.Find(name);
        if (button == null)
            Console.WriteLine("No active object named " + name);
        else
            button.SendMessage("OnMouseUp");
        return button != null;
    }

    /// <summary>The scene's name, then every active object, indented under its parent.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
        // Objects leaves out templates, so prefabs are never listed. Only parentless objects start
        // a tree.
        foreach (GameObject root in EngineHost.Objects.Where(o => o.transform.parent == null))
            Show(text, root.transform, "  ");
        return text.ToString();
    }

    static void Show(StringBuilder text, Transform t, string indent)
    {
        // Returning before the children are visited hides an inactive object's whole subtree.
        if (!t.gameObject.activeSelf)
            return;
        TextMesh mesh = t.GetComponent<TextMesh>();
        text.Append(indent + t.name + (mesh == null ? "" : ": \"" + mesh.text + "\"") + "\n");
        // Children are found by scanning every object for this parent, so they print in the order
        // they were created.
        foreach (Transform child in EngineHost.Objects.Select(o => o.transform).Where(c => c.parent == t))
            Show(text, child, indent + "  ");
    }

    public static IEnumerable<T> All<T>() where T : Component
    {
        // ToList takes a snapshot of the active-in-hierarchy objects with a T. Callers may
        // therefore create or destroy objects while they iterate.
        return EngineHost.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
    }

    /// <summary>
    /// Each builder runs inside EngineHost's Load, and Awake is called only after the builder
    /// returns. Every object and field below is therefore in place before any Awake.
    /// </summary>
    static void Login()
    {
        Add<Login>(Obj("Login"));
        Add<TorritiaNativeAndroidPlugin>(Obj("TorritiaNativeAndroidPlugin"), ("admobButtonStyle", new GUIStyle()),
            ("showbuttnHideAdmobDelayTime", 3f), ("autoHideAdmobTime", 10f));
        Text("Logo", null, "Loading...", 0, 0);
    }

    static void Menu()
    {
        GameObject cam = Obj("Main Camera");
        Add<Camera>(cam);
        AudioListener listener = Add<AudioListener>(Obj("Listener", cam));
        AudioSource music = Add<AudioSource>(Obj("Music"));
        GameObject menu = Obj("Menu");
        // Each sound pair sits at (4, 7), and SoundOffBtn starts inactive.
        Add<Menu>(menu, ("myListener", listener), ("myMusic", music),
            ("onSoundBtn", Button("SoundOnBtn", null, menu, "OfSound", 4, 7, false).transform),
            ("ofSoundBtn", Button("SoundOffBtn", null, menu, "OnSound", 4, 7, false, false).transform));
        Button("PlayBtn", null, menu, "StartNewGame", 0, -5).GetComponent<JPUIButton>().isAutoChangeScale = true;
        Button("LeaderboardBtn", null, menu, "Leaderboard", 3, -7);

        GameObject avatars = Obj("AvatarController");
        // The side views are set back: scaled to 0.7 and turned 30 degrees about y, one each way.
        Transform left = Obj("ViewLeft", avatars, -3, 0).transform, center = Obj("ViewCenter", avatars).transform, right = Obj("ViewRight", avatars, 3, 0).transform;
        left.localScale = right.localScale = new Vector3(0.7f, 0.7f, 1);
        left.localRotation = Quaternion.Euler(new Vector3(0, 30, 0));
        right.localRotation = Quaternion.Euler(new Vector3(0, -30, 0));
        // Matched to the card index; card 0 has no requirement text.
        string[] requirements = { "", "Best score 10", "Share 10 times", "15 games over 50", "20 games over 100", "25 games over 200" };
        List<SelectItem> items = new List<SelectItem>();
        for (int i = 0; i < 6; i++)
        {
            GameObject card = Obj("Card" + i, avatars);
            // Each card's button uses the card itself as controller, so the card's own SelectItem
            // gets SelectBtn. Heroes with the card index gives the card autoSet.
            items.Add(Add<SelectItem>(card, ("index", i), ("selectBtn", Button("SelectBtn" + i, card, card, "SelectBtn", 0, -2, false).transform),
                ("selectedBtn", Text("SelectedBtn" + i, card, "Selected", 0, -2).transform), ("lockBtn", Text("Lock" + i, card, "Locked", 0, 0).transform),
                ("requirementTxt", Text("Requirement" + i, card, requirements[i], 0, -2.5f).transform),
                ("stateCondistionTxt", Text("Condition" + i, card, "", 0, -3)), ("avatar", Heroes(card, i))));
        }
        // The items keep card order, so list position equals each SelectItem's index.
        Add<PlayerAvatarController>(avatars, ("selectItems", items), ("viewPositionCenter", center), ("viewPositionleft", left), ("viewPositionright", right));
        Button("LeftBtn", null, avatars, "MoveLeft", -4, 0);
        Button("RightBtn", null, avatars, "MoveRight", 4, 0);
    }

    static void Gameplay()
    {
        GameObject cam = Obj("Main Camera", null, 0, 2.4f);
        Add<Camera>(cam);
        CameraController cameraController = Add<CameraController>(cam);
        AudioListener listener = Add<AudioListener>(Obj("Listener", cam));
        GameObject ground = Obj("ground", null, 0, -6);
        // A 20 by 1 collider centred 6 below the origin.
        Add<Collider2D>(ground, ("size", new Vector2(20, 1)));

        GameObject sounds = Obj("Sounds");
        Add<SoundsController>(sounds, ("click_Sound", Sound("click", sounds)), ("crash_Sound", Sound("crash", sounds)),
            ("fallOnGrounds_Sound", Sound("fallOnGround", sounds)), ("fun_Sound", Sound("fun", sounds)), ("getPoint_Sound", Sound("getPoint", sounds)),
            ("jump_Sound", Sound("jump", sounds)), ("success_Sound", Sound("success", sounds)));

        // Four bubble templates, bubble1 to bubble4, from Range(1, 4).
        Transform[] bubbles = Enumerable.Range(1, 4).Select(k => Effect("bubble" + k, 0)).ToArray();
        GameObject shieldPickup = Obj("shield_bubble");
        Add<Collider2D>(shieldPickup);
        // As a template, the pickup is out of the scene and its collider never touches the player;
        // only copies can.
        EngineHost.MakeTemplate(shieldPickup);
        TrapController[] traps = { Trap(2.5f), Trap(3f) };

        GameObject player = Obj("Player");
        // EngineHost's Physics gives a kinematic body no gravity and no trigger enters. The player
        // neither falls nor collides until isKinematic is turned off.
        Rigidbody2D body = Add<Rigidbody2D>(player, ("isKinematic", true));
        Add<Collider2D>(player);
        Add<PlayerController>(player, ("myCam", cam.GetComponent<Camera>()), ("groundObj", ground.transform), ("playerRigidbody", body),
            ("bubleObjs", bubbles), ("positionCreateBubble", Obj("BubblePoint", player, 0, -0.6f).transform), ("myAvatar", Heroes(player, -1)),
            ("shield_bubble", Obj("shield", player, 0, 0, false).transform));
        Add<GameManager>(Obj("GameManager"));
        Add<InputController>(Obj("InputController"));

        TrapController highest = null;
        // y takes 5, 12 and 19, so three copies of the 2.5 template are placed, and highest ends
        // at y 19.
        for (int y = 5; y < 20; y += 7)
        {
            highest = UnityEngine.Object.Instantiate(traps[0]);
            highest.transform.position = new Vector3(0, y, 0);
        }
        // BubbleStart is a child of the camera, 3 left and 5 below it. The single fish template
        // sits at x 4.
        Add<TrapCreator>(Obj("TrapCreator"), ("traps", traps), ("shield_bubble", shieldPickup.transform), ("fishs", new[] { Effect("fish", 4) }),
            ("bubleObjs", bubbles), ("firstPositionBubble", Obj("BubbleStart", cam, -3, -5).transform), ("HighestTrap", highest));

        GameObject ui = Obj("GameUI", cam);
        TextMesh score = Text("Score", ui, "", 0, 4);
        // Step reads the addScore bool from the Animator on the ScoreAnimation's own object, so
        // both go on the Score text.
        Add<Animator>(score.gameObject);
        Add<ScoreAnimation>(score.gameObject);
        // The end board and the button block start inactive, and so does every button under them.
        GameObject board = Obj("EndBoard", ui, 0, 1, false);
        GameObject buttons = Obj("Buttons", ui, 0, -3, false);
        // FacebookBtn goes under the high-score group and ShareBtn under the normal one.
        GameObject normal = Obj("NormalButtons", buttons), highScore = Obj("HighScoreButtons", buttons);
        Button("RestartBtn", buttons, ui, "StartNewGame", 0, 0).GetComponent<JPUIButton>().isAutoChangeScale = true;
        Button("LeaderboardBtn", buttons, ui, "Leaderboard", -2, -1.5f);
        Button("AchievementsBtn", buttons, ui, "AchievementsBtn", 0, -1.5f);
        Button("FacebookBtn", highScore, ui, "FacebookBtn", 2, -1.5f);
        // Each sound and vibrate pair shares a spot, and the Off button of each starts inactive.
        Add<GameUI>(ui, ("Score", score), ("scoreEndGame", Text("ScoreEnd", board, "", 0, 0.5f)), ("bestEndGame", Text("BestEnd", board, "", 0, -0.5f)),
            ("buttons", buttons.transform), ("NomalButtonsGroup", normal.transform), ("HighScoreButtonsGroup", highScore.transform),
            ("tutorual", Text("Tutorial", ui, "Tap to fly up", 0, -1).transform), ("boardEndGame", board.transform),
            ("sharebtn", Button("ShareBtn", normal, ui, "ShareBtn", 2, -1.5f).transform), ("camerabtn", Button("ClipsBtn", buttons, ui, "CameraBtn", 2, 0).transform),
            ("backBtn", Button("BackBtn", ui, ui, "Backbtn", -3, 6, true, false).transform),
            ("onSoundBtn", Button("SoundOnBtn", buttons, ui, "OfSound", -2, 0, false).transform),
            ("ofSoundBtn", Button("SoundOffBtn", buttons, ui, "OnSound", -2, 0, false, false).transform),
            ("onVibrateBtn", Button("VibrateOnBtn", buttons, ui, "OffVibrate", -3, 0, false).transform),
            ("offVibrateBtn", Button("VibrateOffBtn", buttons, ui, "OnVibrate", -3, 0, false, false).transform),
            ("myListener", listener), ("CameraController", cameraController), ("newHighScoreText", Text("NewHighScore", ui, "New high score!", 0, 2, false).transform));
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to the parent.
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        // Activation comes last, after the object is fully placed.
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component and sets its fields by name, public and [SerializeField] alike.</summary>
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        foreach ((string field, object value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    static TextMesh Text(string name, GameObject parent, string text, float x, float y, bool active = true)
    {
        TextMesh mesh = Add<TextMesh>(Obj(name, parent, x, y, active));
        mesh.text = text;
        return mesh;
    }

    static GameObject Button(string name, GameObject parent, GameObject controller, string method, float x, float y, bool shrinkOnClick = true, bool active = true)
    {
        GameObject button = Obj(name, parent, x, y, active);
        // Every button plays its tap sound. The controller receives the method by name.
        Add<JPUIButton>(button, ("ControllerOBJ", controller), ("MethodName", method), ("isTapButtonSounds", true), ("changeScaleWhenClick", shrinkOnClick));
        return button;
    }

    static AudioSource Sound(string name, GameObject parent)
    {
        return Add<AudioSource>(Obj(name, parent));
    }

    /// <summary>Six heroes with their Animators; a card shows its own one (autoSet), the player the chosen one.</summary>
    static PlayerAvatar Heroes(GameObject parent, int cardIndex)
    {
        GameObject holder = Obj("Avatar", parent);
        // Six Hero children under one holder, each with an Animator, indexed 0 to 5.
        List<GameObject> heroes = Enumerable.Range(0, 6).Select(i => Add<Animator>(Obj("Hero" + i, holder)).gameObject).ToList();
        // autoSet is true for a card index of 0 or more. For the player's -1 it is false.
        return Add<PlayerAvatar>(holder, ("avatarObjs", heroes), ("autoSet", cardIndex >= 0), ("index", cardIndex));
    }

    /// <summary>A template whose "effect" child destroys it when its clip ends.</summary>
    static Transform Effect(string name, float x)
    {
        GameObject go = Obj(name, null, x, 0);
        // The ToolAutoDestroy sits on a child, so Step reads the clip length from this object's
        // name. A copy keeps the name, because EngineHost's Clone copies it.
        Add<ToolAutoDestroy>(Obj("effect", go));
        EngineHost.MakeTemplate(go);
        return go.transform;
    }

    /// <summary>A trap template: two hammers at the sides and a getpoint between them.</summary>
    static TrapController Trap(float hammerX)
    {
        GameObject trap = Obj("trap");
        // Hammers are 2 wide and centred at plus and minus hammerX, so their inner edges are 1 in
        // from hammerX.
        Add<Collider2D>(Obj("hammer_left", trap, -hammerX, 0), ("size", new Vector2(2, 1)));
        Add<Collider2D>(Obj("hammer_right", trap, hammerX, 0), ("size", new Vector2(2, 1)));
        // Fills the gap between the hammers exactly. For hammerX 2.5 it is 3 wide (from -1.5 to
        // 1.5); for 3 it is 4 wide.
        Add<Collider2D>(Obj("getpoint", trap), ("size", new Vector2(2 * hammerX - 2, 0.3f)));
        EngineHost.MakeTemplate(trap);
        return Add<TrapController>(trap);
    }
}

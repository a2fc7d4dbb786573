// The start: does the engine's part. It builds HomeScene, ShopScene, GameScene and the prefabs in
// code (only what the scripts look up or bind), loads HomeScene and plays an input script, printing
// what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the shared state behind Start and Do. Main calls Start once, then feeds each script line
/// to Do. Every command runs against whatever scene is loaded at that moment.
/// </summary>
public static class Example
{
    /// <summary>
    /// Root objects of the hit-object prefabs that BuildPrefabs registers. Start uses an empty list
    /// as the sign that prefabs are not built yet, so calling Start again does not register them
    /// twice. BuildGame copies the list into each track's HitObjectManage.
    /// </summary>
    static readonly List<GameObject> s_HitObjects = new List<GameObject>();
    /// <summary>
    /// The ball of the most recently built GameScene, kept so Show can print its position and
    /// velocity.
    /// </summary>
    static Ball s_Ball;

    public static int Main(string[] args)
    {
        string data = null, script = null;
        // Without --seed, each run starts from the tick count, so spawns differ from run to run.
        int seed = Environment.TickCount;
        for (int i = 0; i < args.Length; i++)
        {
            // "--data dir" sets the save folder and "--seed n" fixes the random seed. Any other
            // argument is taken as the script path, and when several are given the last one wins.
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else script = args[i];
        }
        // Start runs before any input is read, so HomeScene is already loaded when the first
        // command arrives.
        Start(data, seed);
        // With no script path, commands are read from standard input until it ends.
        TextReader input = script == null ? Console.In : new StreamReader(script);
        for (string line; (line = input.ReadLine()) != null;) Do(line);
        return 0;
    }

    /// <summary>Sets the save folder and the seed, registers the scenes and prefabs, loads HomeScene.</summary>
    public static void Start(string dataDir, int seed)
    {
        // This must be set before any scene is built, because GameSaveData reads its file from
        // this folder when its instance is first made.
        if (dataDir != null) Application.persistentDataPath = dataDir;
        // A fixed seed makes Random.Range, which picks track types and spawn groups, repeat the
        // same choices for the same script.
        UnityEngine.Random.InitState(seed);
        // Pairs each scene name with the method that builds its objects in code.
        SceneManager.AddScene("HomeScene", BuildHome);
        SceneManager.AddScene("ShopScene", BuildShop);
        SceneManager.AddScene("GameScene", BuildGame);
        // Prefabs are registered before the first scene loads. BuildGame copies s_HitObjects and
        // loads effects from Resources, so they must already exist by then.
        if (s_HitObjects.Count == 0) Engine.Build(BuildPrefabs);
        SceneManager.LoadScene("HomeScene");
    }

    public static void Do(string line)
    {
        // Splits into at most two parts: the command and the rest of the line. For example, "wait
        // 0.5" gives "wait" and "0.5".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without being echoed.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        Console.WriteLine("> " + line.Trim());
        // The argument is trimmed so extra spaces between the command and its value don't reach
        // the parsers below.
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // Converts seconds to whole frames. If Time.deltaTime were 0.02, "wait 0.5" would
                // run round(25) = 25 frames. A value below half a frame runs none.
                // InvariantCulture makes "0.5" parse the same under any locale.
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--) Engine.Frame();
                break;
            case "click": Click(arg); break;
            // Only "key escape" matches here; any other key falls to the unknown-command branch.
            case "key" when arg == "escape":
                Input.PressKey(KeyCode.Escape);
                // One frame is run so the press is read by that frame's updates.
                Engine.Frame();
                break;
            case "touch":
                // The touch x comes from the argument and y is fixed at 640. The press stays held
                // across later frames until "release". OnBeginDrag is called on each DragBall
                // found.
                Input.mousePosition = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 640, 0);
                Input.mouseHeld = true;
                foreach (DragBall drag in UnityEngine.Object.FindObjectsOfType<DragBall>()) drag.OnBeginDrag(new BaseEventData());
                break;
            case "release": Input.mouseHeld = false; break;
            // "ad ready" makes PlatformSdk report a video as ready. Any other argument makes it
            // report none.
            case "ad": PlatformSdk.videoReady = arg == "ready"; break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line.Trim()); break;
        }
    }

    /// <summary>Clicks the active button of that name, unless a blocker or the loading overlay is up.</summary>
    static void Click(string name)
    {
        // Picks the first found button whose name matches exactly. Names are not unique across
        // panels, so parents are not considered.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        bool loading = UILoading.GetInstance() != null && UILoading.GetInstance().gameObject.activeInHierarchy;
        // In HomeScene the title intro's onComplete calls HideNoTouch, so a click issued before
        // that intro ends can meet the NoTouch object.
        bool noTouch = UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == "NoTouch");
        // A missing button is reported before any blocker, so a refusal names the first reason
        // found.
        if (button == null) Console.WriteLine("refused: " + name + " is not shown");
        else if (loading || noTouch) Console.WriteLine("refused: " + (loading ? "the loading overlay" : "NoTouch") + " is up");
        else button.onClick.Invoke();
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Print(root, 1);
        // Unity's bool test on an object is false once it is destroyed, so a ball from an unloaded
        // scene is not printed.
        if (s_Ball && s_Ball.gameObject.activeInHierarchy)
            Console.WriteLine("  ball at " + s_Ball.transform.position + ", velocity " + s_Ball.GetComponent<Rigidbody>().velocity);
    }

    static void Print(Transform t, int depth)
    {
        // Only UI nodes print and add indent. A non-UI transform prints nothing, and its UI
        // children appear at its own depth.
        if (t is RectTransform)
        {
            Text text = t.GetComponent<Text>();
            // The post-increment prints this node at the current depth and passes depth + 1 to its
            // children.
            Console.WriteLine(new string(' ', 2 * depth++) + t.name + (text != null ? ": " + text.text : ""));
        }
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth);
    }

    static GameObject Make(string name, Transform parent = null, bool ui = true)
    {
        // UI objects get a RectTransform at creation, which is what Print uses to tell them apart.
        GameObject obj = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // With worldPositionStays false, local values stay as set; a null parent leaves the object
        // at the scene root.
        obj.transform.SetParent(parent, false);
        return obj;
    }

    static T Make<T>(string name, Transform parent = null, bool ui = true) where T : Component => Make(name, parent, ui).AddComponent<T>();

    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        Button button = Make<Button>(name, parent);
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        return button;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Make<Text>(name, parent);
        t.text = text;
        return t;
    }

    static BoxCollider Box(GameObject obj, Vector3 size, bool trigger)
    {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// By default the animation plays once and is not played automatically, so callers either pass
    /// autoPlay or play it from game code. A loops value of -1 repeats forever.
    /// </summary>
    static DOTweenAnimation Anim(GameObject obj, DOTweenAnimationType type, Vector3 end, float duration, int loops = 1, LoopType loopType = LoopType.Restart, bool autoPlay = false)
    {
        DOTweenAnimation anim = obj.AddComponent<DOTweenAnimation>();
        anim.animationType = type;
        anim.endValueV3 = end;
        anim.duration = duration;
        anim.loops = loops;
        anim.loopType = loopType;
        anim.autoPlay = autoPlay;
        return anim;
    }

    /// <summary>A pop of the score and coin texts: up to 1.2 and back.</summary>
    static UIDoTween Pop(GameObject obj)
    {
        UIDoTween pop = obj.AddComponent<UIDoTween>();
        // Two yoyo loops of 0.1 s each: scale up to 1.2 in 0.1 s, then back in 0.1 s, 0.2 s in
        // all.
        pop.m_Animation.Add(Anim(obj, DOTweenAnimationType.Scale, new Vector3(1.2f, 1.2f, 1), 0.1f, 2, LoopType.Yoyo));
        return pop;
    }

    static void Loading()
    {
        // Each scene gets its own overlay: three groups of two items under m_Loading. Click treats
        // it as a blocker while it is active.
        UILoading loading = Make<UILoading>("Loading");
        loading.m_Loading = Make("Groups", loading.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            Transform group = Make("Group" + i, loading.m_Loading).transform;
            for (int j = 0; j < 2; j++) Make("Item" + j, group);
        }
    }

    static void BuildHome()
    {
        Transform canvas = Make("Canvas").transform;
        HomeScene home = Make<HomeScene>("HomeScene", canvas);
        home.m_CloseMusicBtn = Make("CloseMusic", canvas);
        UIBgColor bg = Make<Image>("Background", canvas).gameObject.AddComponent<UIBgColor>();
        bg.m_Color.Add(new Color(1, 0.8f, 0.6f));
        bg.m_Color.Add(new Color(0.6f, 0.8f, 1));
        DOTweenAnimation intro = Anim(Make("Title", canvas), DOTweenAnimationType.Scale, Vector3.one, 1, autoPlay: true);
        // Zero is set before Start runs. The first DORestart records the current value as its
        // start, so the title grows from 0 to 1 over 1 s.
        intro.transform.localScale = Vector3.zero;
        intro.onComplete.AddListener(home.HideNoTouch);
        intro.onComplete.AddListener(home.PlaySound);
        // Listener order matters: the jelly animation starts before ClickedPlayBtn runs.
        Button play = Btn("Play", canvas);
        play.onClick.AddListener(play.gameObject.AddComponent<UIAnimate>().ShowJellyAnimate);
        play.onClick.AddListener(home.ClickedPlayBtn);
        DOTweenAnimation spin = Anim(Make("SubButtons", canvas), DOTweenAnimationType.Rotate, new Vector3(0, 0, 360), 8, -1, autoPlay: true);
        // Linear keeps the speed constant. The default OutQuad would slow down at the end of every
        // 8 s turn.
        spin.easeType = Ease.Linear;
        // The three sub-buttons are children of the spinning object, so they circle with it.
        Btn("Shop", spin.transform, home.ClickedShopBtn).gameObject.AddComponent<UIHomeSubBtn>();
        Btn("Rank", spin.transform, home.ClickedRankBtn).gameObject.AddComponent<UIHomeSubBtn>();
        Btn("Sound", spin.transform, () => home.ClickedSoundBtn(true)).gameObject.AddComponent<UIHomeSubBtn>();
        home.m_NoTouch = Make("NoTouch", canvas);
        Loading();
    }

    static void BuildShop()
    {
        Transform canvas = Make("Canvas").transform;
        ShopScene shop = Make<ShopScene>("ShopScene", canvas);
        UIScrollView view = Make<UIScrollView>("ScrollView", canvas);
        ((RectTransform)view.transform).sizeDelta = new Vector2(600, 300);
        view.m_ItemSize = new Vector2(200, 200);
        view.m_MaxScale = 1.2f;
        view.m_MinScale = 0.6f;
        view.m_MinAlpha = 0.4f;
        view.m_Content = Make("Content", view.transform).transform;
        ScrollRect scroll = view.gameObject.AddComponent<ScrollRect>();
        scroll.content = (RectTransform)view.m_Content;
        // Every scroll change calls OnValueChanged.
        scroll.onValueChanged.AddListener(view.OnValueChanged);
        shop.m_UIscrollView = view;
        Btn("Left", canvas, shop.ClickedLeftBtn);
        Btn("Right", canvas, shop.ClickedRightBtn);
        Btn("Home", canvas, shop.ClickedHomeBtn);
        shop.m_BuyBtn = Btn("Buy", canvas, shop.ClickedBuyBtn).gameObject;
        shop.m_SelectBtn = Btn("Select", canvas, shop.ClickedSelectBtn).gameObject;
        shop.m_TryBtn = Btn("Try", canvas, shop.ClickedTryBtn).gameObject;
        shop.m_PriceUI = Make("PriceUI", canvas);
        shop.m_Price = Txt("Price", shop.m_PriceUI.transform);
        shop.m_Unlock = Txt("Unlock", canvas);
        shop.m_Coins = Txt("Coins", canvas);
        shop.m_Selected = Make("Selected", canvas);
        shop.m_Tips = Txt("Tips", canvas, "Trial ball ready for the next run").gameObject;
        shop.m_NoTouch = Make("NoTouch", canvas);
        Loading();
    }

    static void BuildGame()
    {
        Make<GameScene>("GameScene", null, false);
        GameObject obj = Make("Ball", null, false);
        obj.tag = "Ball";
        // The ball's 0.2 box centered at y 0.1 has its bottom at y 0, which is the top face of
        // each floor box (height 1, centered at y -0.5).
        obj.transform.position = new Vector3(0, 0.1f, 1);
        obj.AddComponent<Rigidbody>();
        Box(obj, new Vector3(0.2f, 0.2f, 0.2f), false);
        Ball ball = s_Ball = obj.AddComponent<Ball>();
        ball.m_HuDun = Make<Dun>("Dun", obj.transform, false);
        ball.m_Shadow = Make("Shadow", null, false).transform;
        ball.m_BallEffect.Add(Make("Trail", null, false));
        ball.m_Follow = Make("Follow", null, false).transform;
        GameObject after = Make("AfterTrigger", ball.m_Follow, false);
        after.tag = "AfterTrigger";
        // AfterTrigger trails the Follow object by 2 along z.
        after.transform.localPosition = new Vector3(0, 0, -2);
        Box(after, new Vector3(2, 2, 0.2f), true);
        // A trigger event needs a Rigidbody on at least one side. The hit-object roots have none,
        // except the bottle, so this kinematic body lets their trigger boxes register.
        after.AddComponent<Rigidbody>().isKinematic = true;
        Transform top = Make("TopTrigger", ball.m_Follow, false).transform;
        // TopTrigger sits 15 ahead of Follow; each track's HitObjectManage gets it as
        // m_TopTrigger.
        top.localPosition = new Vector3(0, 0, 15);
        ball.m_CoinPos = Make("CoinPos", null, false).transform;
        ball.m_CoinPos.position = new Vector3(-0.2f, 0.4f, 0.5f);

        Camera cam = Make<Camera>("Main Camera", null, false);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0.6f, 0);
        cam.transform.localEulerAngles = new Vector3(30, 0, 0);
        ball.m_Camera = cam.gameObject.AddComponent<MainCamera>();
        ball.m_Camera.m_Target = obj.transform;
        ball.m_Camera.m_Distance = -1;
        // A camera shake that is not auto-played: the z angle goes to 2 and back twice at 0.05 s
        // per half, 0.2 s in all.
        Anim(cam.gameObject, DOTweenAnimationType.Rotate, new Vector3(0, 0, 2), 0.05f, 4, LoopType.Yoyo);

        // Track 0 and track 1 share one layout. The HitObject config gives one entry per track,
        // and m_HitObjectDataIndex selects it.
        for (int t = 0; t < 2; t++)
        {
            GameObject track = Make("Track" + t, null, false);
            for (int s = 1; s <= 2; s++)
            {
                GameObject floor = Make("guidao" + s, track.transform, false);
                floor.tag = "Floor";
                // Segment s stands at z = 44·s. With its box centered 22 back, segment 1 covers z
                // 0 to 44 and segment 2 covers z 44 to 88. Each TrackTrigger sits at the far end
                // of its segment.
                floor.transform.position = new Vector3(0, 0, 44 * s);
                Box(floor, new Vector3(1, 1, 44), false).center = new Vector3(0, -0.5f, -22);
                Box(Make<TrackTrigger>("TrackTrigger", floor.transform, false).gameObject, new Vector3(1, 1, 0.2f), true);
            }
            HitObjectManage manage = Make<HitObjectManage>("HitObjects", track.transform, false);
            manage.m_HitObjectDataIndex = t;
            manage.m_TopTrigger = top;
            // Copies the prefab roots, which is why BuildPrefabs must run before this scene is
            // built.
            manage.m_HitObjectPrefabs.AddRange(s_HitObjects);
            ball.m_Track.Add(track);
        }

        GameObject canvasObj = Make("Canvas");
        Transform canvas = canvasObj.transform;
        Canvas canvasComp = canvasObj.AddComponent<Canvas>();
        canvasComp.worldCamera = cam;
        ball.m_UIGameScore = Make<UIGameScore>("Score", canvas);
        ball.m_UIGameScore.m_ScoreText = Txt("ScoreText", ball.m_UIGameScore.transform, "0");
        ball.m_UIGameScore.m_UIDoTween = Pop(ball.m_UIGameScore.gameObject);
        ball.m_UICoins = Make<UIConis>("Coins", canvas);
        ball.m_UICoins.m_Canvas = canvasComp;
        ball.m_UICoins.m_CoinsImg = Make("CoinsImg", ball.m_UICoins.transform);
        ball.m_UICoins.m_CoinsText = Txt("CoinsText", ball.m_UICoins.transform, "0");
        ball.m_UICoins.m_UIDoTween = Pop(ball.m_UICoins.gameObject);

        UIPause pause = ball.m_UIPause = Make<UIPause>("PausePanel", canvas);
        // Pause calls the ball first and then the panel. Continue calls the panel first and then
        // the ball.
        Btn("Pause", canvas, ball.ClickedPasueBtn, pause.ClickedPauseBtn);
        Btn("Continue", pause.transform, pause.ClickedPlayBtn, ball.ClickedPasueBtn);
        Btn("PauseHome", pause.transform, pause.ClickedHomeBtn);
        Btn("PauseRestart", pause.transform, pause.ClickedRestart);

        UIResult result = ball.m_UIResult = Make<UIResult>("ResultPanel", canvas);
        result.m_CurScore = Txt("Score", result.transform);
        result.m_BestScore = Txt("Best", result.transform);
        result.m_DoTween.Add(Pop(result.gameObject));
        Btn("ResultHome", result.transform, result.ClickedHomeBtn);
        Btn("ResultRestart", result.transform, result.ClickedRestart);
        Btn("Video", result.transform, result.ClickedVideoBtn);

        UISaveMe saveMe = ball.m_SavemeDialog = Make<UISaveMe>("SaveMePanel", canvas);
        // The dialog's handler runs before the ball's; NoThanks keeps the same order.
        Btn("SaveMe", saveMe.transform, saveMe.ClickedSaveMeBtn, ball.ClickedSaveme);
        Btn("NoThanks", saveMe.transform, saveMe.ClickedCancelBtn, ball.ClickedCancel);

        UIUnlock unlock = ball.m_UIUlock = Make<UIUnlock>("UnlockPanel", canvas);
        unlock.m_Ball = Make("UnlockBall", unlock.transform).transform;
        Btn("Use", unlock.transform, unlock.ClickedUse);
        Btn("Cancel", unlock.transform, unlock.ClickedCancel);
        ball.m_UIUnlockTips = Make<UIUnlockTips>("UnlockTips", canvas);
        ball.m_UIUnlockTips.m_Ball = Make("TipsBall", ball.m_UIUnlockTips.transform).transform;

        SceneEffect effect = ball.m_SceneEffect = Make<SceneEffect>("SceneEffect", canvas);
        effect.gameObject.AddComponent<CanvasGroup>();
        // Fade reads endValueFloat, which stays 0, not the Vector3 passed here. The alpha goes to
        // 0 over 0.75 s, and onComplete then calls Hide.
        DOTweenAnimation fade = Anim(effect.gameObject, DOTweenAnimationType.Fade, Vector3.zero, 0.75f);
        fade.onComplete.AddListener(effect.Hide);
        effect.m_Animation.Add(fade);
        // Starts inactive until game code shows the effect.
        effect.gameObject.SetActive(false);

        ball.m_Effect = Make<UIEffect>("UIEffect", null, false);
        // These loads find the objects registered under Effect/ in BuildPrefabs.
        ball.m_Effect.m_CoinsEffectPrefab = (GameObject)Resources.Load("Effect/CoinsEffect");
        ball.m_Effect.m_BottleEffectPrefab = (GameObject)Resources.Load("Effect/BottleEffect");
        ball.m_Effect.m_BoxEffectPrefab = (GameObject)Resources.Load("Effect/BoxEffect");
        ball.m_DragBall = Make<DragBall>("DragBall", canvas);
        ball.m_DragBall.m_TouchCanvas = canvasComp;
        Loading();
    }

    static void BuildPrefabs()
    {
        foreach (string name in new[] { "HideEffect", "CoinsEffect", "BottleEffect", "BoxEffect" })
        {
            GameObject effect = Make(name, null, false);
            // Each effect prefab carries TimeDestroy and is registered under Effect/<name>.
            effect.AddComponent<TimeDestroy>();
            Resources.Register("Effect/" + name, effect);
        }
        // Reading GameConfigData.Instance first time loads the config. With three shop entries
        // this registers Ball0 to Ball2 under Ball/ and UIBall/, with UI items at x 0, 200 and
        // 400.
        for (int i = 0; i < GameConfigData.Instance.ShopData.GetShopListData().Count; i++)
        {
            Resources.Register("Ball/Ball" + i, Make("Ball" + i, null, false));
            GameObject item = Make("Ball" + i);
            item.AddComponent<CanvasGroup>();
            item.transform.localPosition = new Vector3(i * 200, 0, 0);
            Resources.Register("UIBall/Ball" + i, item);
        }
        Vector3 small = new Vector3(0.1f, 0.1f, 0.1f);
        BottleObject bottle = Hit<BottleObject>("Bottle");
        bottle.gameObject.AddComponent<Rigidbody>();
        // The bottle model is a tagged trigger with a MeshRenderer. Its three materials are named
        // Bottle0 to Bottle2.
        bottle.m_Bottle = Part<Bottle>(bottle, "Bottle", true, new Vector3(0.1f, 0.2f, 0.1f)).gameObject.AddComponent<MeshRenderer>();
        for (int i = 0; i < 3; i++) bottle.m_Material.Add(new Material { name = "Bottle" + i });
        // The coin has no model child: its root is tagged Coin and carries only the root trigger
        // box.
        Hit<CoinObject>("Coin").tag = "Coin";
        Part<Transform>(Hit<KeyObject>("Key"), "Key", true, small);
        Part<Shield>(Hit<ShieldObject>("Shield"), "Shield", true, small);
        Part<Transform>(Hit<ChestBoxObject>("ChestBox"), "ChestBox", true, small);
        // The springboard model is solid, not a trigger: a thin 0.3 × 0.05 × 0.4 box.
        Part<Transform>(Hit<SpringBoardObject>("SpringBoard"), "SpringBoard", false, new Vector3(0.3f, 0.05f, 0.4f));
        Obstacle<CakeObject, Cake>("Cake");
        Obstacle<CandleObject, Candle>("Candle");
        Obstacle<ChessObject, Chess>("Chess");
        Obstacle<CoffeeCupObject, CoffeeCup>("CoffeeCup");
        Obstacle<DoughnutObject, Doughnut>("Doughnut");
        Obstacle<PencilObject, Pencil>("Pencil");
        Obstacle<RainbowObject, Rainbow>("Rainbow");
        // Popcorn and Railing are the only obstacles that also get an animator and a start
        // trigger.
        PopcornObject popcorn = Obstacle<PopcornObject, Popcorn>("Popcorn");
        popcorn.m_Animator = Animate(popcorn);
        RailingObject railing = Obstacle<RailingObject, Railing>("Railing");
        railing.m_Animator = Animate(railing);
    }

    /// <summary>A hit object's root: named as its config type, with a trigger box the AfterTrigger reaches.</summary>
    static T Hit<T>(string type) where T : HitObject
    {
        GameObject root = Make(type, null, false);
        // A 0.2 box centered 0.1 up puts the root's trigger bottom at the root origin.
        Box(root, new Vector3(0.2f, 0.2f, 0.2f), true).center = new Vector3(0, 0.1f, 0);
        s_HitObjects.Add(root);
        // Registered under HitObject/<type> and kept in s_HitObjects before the component is
        // added.
        Resources.Register("HitObject/" + type, root);
        return root.AddComponent<T>();
    }

    /// <summary>The tagged child standing on the root; a model script gets its owner.</summary>
    static T Part<T>(HitObject owner, string tag, bool trigger, Vector3 size) where T : Component
    {
        GameObject part = Make("Model", owner.transform, false);
        part.tag = tag;
        // Centering at half the height puts the box bottom at the root. For example, height 0.4
        // gives center 0.2, spanning 0 to 0.4.
        Box(part, size, trigger).center = new Vector3(0, size.y / 2, 0);
        // Every GameObject already has a Transform, so Part<Transform> returns the existing one
        // instead of adding another.
        T c = part.GetComponent<T>() ?? part.AddComponent<T>();
        if (c is ModelObject model) model.m_HitObject = owner;
        return c;
    }

    static TObject Obstacle<TObject, TModel>(string type) where TObject : HitObject where TModel : ModelObject
    {
        TObject obstacle = Hit<TObject>(type);
        obstacle.m_HideEffect = (GameObject)Resources.Load("Effect/HideEffect");
        Part<TModel>(obstacle, "Untagged", false, new Vector3(0.2f, 0.4f, 0.1f));
        return obstacle;
    }

    /// <summary>An animator on the model, started by a trigger 1.5 ahead of the obstacle.</summary>
    static ObjectAnimator Animate(HitObject obstacle)
    {
        // Child 0 is the Model child that Obstacle made through Part before Animate runs. The
        // AnimateTrigger added below becomes child 1.
        GameObject model = obstacle.transform.GetChild(0).gameObject;
        model.AddComponent<Animator>();
        AnimateTrigger trigger = Make<AnimateTrigger>("AnimateTrigger", obstacle.transform, false);
        // It is placed at z -1.5 in the obstacle's space, before the obstacle on a track laid
        // toward +z.
        trigger.transform.localPosition = new Vector3(0, 0, -1.5f);
        Box(trigger.gameObject, new Vector3(1, 1, 0.2f), true);
        return trigger.m_Animator = model.AddComponent<ObjectAnimator>();
    }
}

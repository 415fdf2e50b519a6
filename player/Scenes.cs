/*
 * Builds the menu and game scenes as object trees, registering one builder per scene name once the
 * shared assets exist. The builders make named objects whose names form the paths that typed
 * commands use. They add the menu and game controls and fill their fields with numbers and with
 * references to the shared clips and prefabs. Buttons and sliders are wired with UIEvent
 * components that name a target object and method, so a click or a slide calls that method. Both
 * scenes end with the same Global settings and an AudioManager, and only the menu adds an InitSdk
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Assets;

/// <summary>Builds the two scenes the code names, with the objects, paths, components, wiring and inspector
/// values that the code implies (what the Unity editor's scene files held).</summary>
public static class Scenes
{
    /// <summary>
    /// These names are the keys the builders are registered under and the values passed to
    /// Engine.LoadScene.
    /// </summary>
    public const string Menu = "Menu_shu", Game = "Game_shu";
    /// <summary>
    /// Indexed by moto position, with the Horse at 0: the Horse runs 20 to 40 and the Rhinoceros 26
    /// to 55. AddGlobal and the attribute labels both read these arrays, so each needs one entry
    /// per moto.
    /// </summary>
    static readonly float[] MinSpeed = { 20, 22, 24, 26 }, MaxSpeed = { 40, 45, 50, 55 };

    public static void Register()
    {
        // Assets come first because both builders read the prefab and clip fields.
        Assets.Build();
        Engine.RegisterScene(Menu, BuildMenu);
        Engine.RegisterScene(Game, BuildGame);
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Slider SliderObj(string name, Transform parent, MonoBehaviour target = null, string method = null)
    {
        GameObject go = Obj(name, parent);
        // A UIEvent is added only when a target is given, so a slider built without one just holds
        // a value and sliding it calls nothing.
        if (target != null) { var e = go.AddComponent<UIEvent>(); e.target = target; e.method = method; }
        return go.AddComponent<Slider>();
    }

    static GameObject Button(string name, Transform parent, MonoBehaviour target, string method)
    {
        GameObject go = Obj(name, parent);
        // A solid 1 by 1 by 1 box marks the object as clickable; disabling that box makes the
        // click command refuse it.
        Box(go, 1, 1, 1, false);
        var e = go.AddComponent<UIEvent>();
        e.target = target;
        e.method = method;
        // Every button also plays the shared Click sound through UIClickSound.
        go.AddComponent<UIClickSound>().playSound = Click;
        return go;
    }

    static void Buttons(Transform parent, MonoBehaviour target, string method, params string[] names)
    {
        // Each name becomes a child object of that name, so its path is the parent's path plus the
        // name, as in OptionDlg/Back.
        foreach (string name in names) Button(name, parent, target, method);
    }

    static void AddGlobal()
    {
        var global = Obj("Global").AddComponent<Global>();
        // The fixed limits and defaults come from GlobalOld constants; the NPC count, goal step
        // and lists below are set here.
        global.frameRate = GlobalOld.FRAME_RATE;
        global.maxRankSize = GlobalOld.MAX_RANK_SIZE;
        global.defaultPlayerName = GlobalOld.DEFAULT_PLAYER_NAME;
        global.maxGravitySensorAngle = GlobalOld.MAX_GRAVITY_SENSOR_ANGLE;
        global.maxMotoTurnAngle = GlobalOld.MAX_CAR_TURN_ANGLE;
        global.singleNpcCarNum = 3;
        global.goalNumToSpecialModel = 2;
        float[] acc = { 8, 10, 12, 14 };
        global.motos = new List<Global.Moto>();
        // The moto type is the list index cast to Global.MotoType, so that enum's order must
        // follow Motos: Horse 0, Smilodon 1, Rabbit 2, Rhinoceros 3. Price, mass and drag come
        // from GlobalOld arrays at the same index, and acc comes from the local array, so the
        // Rabbit gets acc 12.
        for (int i = 0; i < Motos.Length; i++)
            global.motos.Add(new Global.Moto
            {
                name = Motos[i].name, prefab = Motos[i], type = (Global.MotoType)i, price = GlobalOld.CAR_PRICE[i],
                mass = GlobalOld.MY_CAR_MASS[i], drag = GlobalOld.MY_CAR_DRAG[i], minSpeed = MinSpeed[i], maxSpeed = MaxSpeed[i], acc = acc[i],
            });
        // The two appearance probabilities add up to 1: 0.6 for the slower rider and 0.4 for the
        // fast one.
        global.npcCars = new List<Global.NpcCar>
        {
            new Global.NpcCar { name = "NpcRider", prefab = NpcRider, baseSpeed = 15, mass = 2, drag = 2, appearProbablity = 0.6f },
            new Global.NpcCar { name = "NpcRiderFast", prefab = NpcRiderFast, baseSpeed = 18, mass = 3, drag = 3, appearProbablity = 0.4f },
        };
        // Three goal sets; the first two give time 45 for distances 800 and 1000, and the third
        // gives time 50 for 1200.
        global.goal = new List<Global.GoalSet>
        {
            new Global.GoalSet { time = 45, distance = 800 },
            new Global.GoalSet { time = 45, distance = 1000 },
            new Global.GoalSet { time = 50, distance = 1200 },
        };
    }

    static void AddAudio(params AudioClip[] musics)
    {
        var audio = Obj("AudioManager").AddComponent<AudioManager>();
        // Sounds hold Click and GameStart in that order. Every music passed in is set to loop and
        // kept in argument order.
        audio.sounds = new List<AudioManager.AudioSet> { new AudioManager.AudioSet { clip = Click }, new AudioManager.AudioSet { clip = GameStart } };
        audio.musics = new List<AudioManager.AudioSet>();
        foreach (AudioClip music in musics) audio.musics.Add(new AudioManager.AudioSet { clip = music, loop = true });
    }

    static OptionDlg AddOption(Transform parent)
    {
        GameObject go = Obj("OptionDlg", parent);
        var option = go.AddComponent<OptionDlg>();
        // Each slider calls its own OptionDlg method when slid, while the Back and Rate buttons
        // share BtnOnClick.
        option.musicVolumeSlider = SliderObj("Music", go.transform, option, "OnSliderChangeMusicVolume");
        option.soundVolumeSlider = SliderObj("Sound", go.transform, option, "OnSliderChangeSoundVolume");
        option.gravitySensorSlider = SliderObj("GravitySensor", go.transform, option, "OnSliderChangeGravitySensor");
        Buttons(go.transform, option, "BtnOnClick", "Back", "Rate");
        // Returned so the game scene can hide the dialog after building it.
        return option;
    }

    static T Confirm<T>(string name, Transform parent, params string[] buttons) where T : ConfirmDlg
    {
        GameObject go = Obj(name, parent);
        var dlg = go.AddComponent<T>();
        // Every button of a confirm dialog calls OnBtnClick on the dialog's own component.
        Buttons(go.transform, dlg, "OnBtnClick", buttons);
        return dlg;
    }

    static void BuildMenu()
    {
        Transform menuUI = Obj("MenuUI").transform;
        Transform mainUI = Obj("MainUI", menuUI).transform;

        GameObject mainGo = Obj("Main", mainUI);
        var main = mainGo.AddComponent<MainMenu>();
        // The title label is the first entry, followed by one holder per row in the order play,
        // more, rank, option.
        main.mainMenuBtns = new List<Transform> { Label("title", mainGo.transform, "DEATH MOTO 3D").transform };
        // Each array gives a holder name and then its buttons; only more holds two, More and Rate.
        foreach (var btn in new[] { new[] { "play", "Play" }, new[] { "more", "More", "Rate" }, new[] { "rank", "Rank" }, new[] { "option", "Option" } })
        {
            Transform holder = Obj(btn[0], mainGo.transform).transform;
            // Buttons sit one level under their holder, so the play button's path is
            // MenuUI/MainUI/Main/play/Play.
            for (int i = 1; i < btn.Length; i++) Button(btn[i], holder, main, "BtnOnClick");
            main.mainMenuBtns.Add(holder);
        }

        GameObject rankGo = Obj("RankDlg", mainUI);
        var rank = rankGo.AddComponent<RankDlg>();
        rank.rankItem = new List<Transform>();
        // One row per rank place, named from Row1 upward, each with idx, namefield and score
        // labels.
        for (int i = 0; i < GlobalOld.MAX_RANK_SIZE; i++)
        {
            Transform row = Obj("Row" + (i + 1), rankGo.transform).transform;
            Label("idx", row); Label("namefield", row); Label("score", row);
            rank.rankItem.Add(row);
        }
        Buttons(rankGo.transform, rank, "BtnOnClick", "Back", "Rate");

        // ShowMotos is a separate root outside MenuUI. Its container holds the floor and the
        // display objects added below.
        Transform showMotos = Obj("ShowMotos").transform;
        Transform container = Obj("ShowMotosContainer", showMotos).transform;
        Obj("Floor", container);
        Obj("Panel", showMotos);

        GameObject selectGo = Obj("SelectCarDlg", mainUI);
        var select = selectGo.AddComponent<SelectCarDlg>();
        Transform s = selectGo.transform;
        select.carList = new List<GameObject>();
        // Empty objects named after each moto, in Motos order, so carList index i matches moto i.
        foreach (GameObject moto in Motos) select.carList.Add(Obj(moto.name, container));
        select.goldLabel = Label("Gold", s);
        select.motoNameLabel = Label("MotoName", s);
        select.lockPanel = Label("Lock", s, "LOCKED").transform;
        select.priceContainer = Label("PriceContainer", s, "BUY FOR").transform;
        select.priceLabel = Label("Price", s);
        select.attributesPanel = Obj("Attributes", s).transform;
        foreach (GameObject moto in Motos)
        {
            // IndexOf recovers the moto's index for the speed arrays, so the Horse label reads
            // speed 20-40 M/S, skill JumpHigh.
            int i = System.Array.IndexOf(Motos, moto);
            Label(moto.name, select.attributesPanel, string.Format("speed {0}-{1} M/S, skill {2}", MinSpeed[i], MaxSpeed[i], moto.GetComponent<MotoControl>().mySkillType));
        }
        select.showMotosContainer = container;
        Buttons(s, select, "BtnOnClick", "Back", "Rate", "Buy", "Play", "Box", "FreeCoin");
        // These are looked up by name, so they must come after the Buttons call that creates Buy
        // and Play.
        select.buyBtn = s.Find("Buy");
        select.playBtn = s.Find("Play");
        Transform selectCarBtn = Obj("SelectCarBtn", s).transform;
        // Left and Right sit under SelectCarBtn rather than directly under the dialog, yet they
        // call the same BtnOnClick.
        select.leftBtn = Button("Left", selectCarBtn, select, "BtnOnClick").transform;
        select.rightBtn = Button("Right", selectCarBtn, select, "BtnOnClick").transform;

        AddOption(mainUI);

        Transform popupUI = Obj("PopupUI", menuUI).transform;
        GameObject loadingGo = Obj("Loading", popupUI);
        // The loading slider has no UIEvent, so changing its value calls nothing.
        loadingGo.AddComponent<Loading>().loadingSlider = SliderObj("Progress", loadingGo.transform);
        // The quit popup gets three buttons; the gold and rate popups each get Yes and No.
        Confirm<QuitDlg>("QuitDlg", popupUI, "confirmBtn", "cancelBtn", "moreBtn");
        Confirm<NotEnoughGoldDlg>("NotEnoughGoldDlg", popupUI, "Yes", "No");
        Confirm<RateDlg>("RateDlg", popupUI, "Yes", "No");

        GameObject camera = Obj("Main Camera", null, 0, 1, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Global and AudioManager come after the UI, and the menu gets both background musics,
        // with MenuBG first.
        AddGlobal();
        AddAudio(MenuBG, GameBG1);
        Obj("InitSdk").AddComponent<InitSdk>();
    }

    static void BuildGame()
    {
        GameObject uiGo = Obj("GameUI");
        var ui = uiGo.AddComponent<GameUI>();
        Transform u = uiGo.transform;
        ui.titleTransform = Obj("Title", u).transform;
        ui.distanceNumLabel = Label("Distance", ui.titleTransform);
        ui.goldNumLabel = Label("Gold", ui.titleTransform);
        // RewardTimeNum sits under the SPECIAL label, so deactivating that label's object hides
        // the number too.
        ui.rewardTimeTransform = Label("RewardTime", u, "SPECIAL").transform;
        ui.rewardTimeNumLabel = Label("RewardTimeNum", ui.rewardTimeTransform);
        ui.timeOutTransform = Label("TimeOut", u, "TIME OUT").transform;
        // TimeLeft and DistanceToGo each carry a number label as a child, while Energy has none;
        // none of the three sliders has a UIEvent.
        ui.timeLeftTransform = SliderObj("TimeLeft", u).transform;
        ui.timeLeftLabel = Label("TimeLeftNum", ui.timeLeftTransform);
        ui.distanceToGoTransform = SliderObj("DistanceToGo", u).transform;
        ui.distanceToGoNumLabel = Label("DistanceToGoNum", ui.distanceToGoTransform);
        ui.energyTransform = SliderObj("Energy", u).transform;
        ui.pause = Button("Pause", u, ui, "PauseOnClick").transform;

        GameObject control = Obj("ControlGravitySensor", u);
        ui.controlGravitySensor = control.transform;
        var sensor = control.AddComponent<GravitySensorControl>();
        var left = Obj("Left", control.transform).AddComponent<ButtonControl>();
        var right = Obj("Right", control.transform).AddComponent<ButtonControl>();
        // Left and Right both change by 2 per second and feed the gravity sensor control as its
        // two inputs.
        left.deltaPerSecond = right.deltaPerSecond = 2;
        sensor.leftInput = left;
        sensor.rightInput = right;
        Obj("GestureTouchSpeedUp", control.transform).AddComponent<GestureTouchInputControl>();
        Obj("SpeedDown", control.transform).AddComponent<ButtonControl>();
        Obj("GestureTouchJump", control.transform).AddComponent<GestureTouchInputControl>();
        // The whole control group, sensor and touch parts alike, starts inactive, so none of it
        // shows or answers path lookups until something activates it.
        control.SetActive(false);

        Transform dlg = Obj("GameDlg", u).transform;
        GameObject loadingGo = Obj("Loading", dlg);
        loadingGo.AddComponent<Loading>().loadingSlider = SliderObj("Progress", loadingGo.transform);

        GameObject countGo = Obj("CountDown", dlg);
        var countDown = countGo.AddComponent<CountDownShow>();
        countDown.nums = new List<GameObject>();
        // Labels 3, 2 and 1 are named and texted by their digit and kept in that order.
        foreach (string n in new[] { "3", "2", "1" }) countDown.nums.Add(Label(n, countGo.transform, n).gameObject);

        GameObject overGo = Obj("DlgOver", dlg);
        var over = overGo.AddComponent<OverDlg>();
        GameObject panel = Obj("Panel", overGo.transform);
        // The over panel carries a 600 by 400 box that is disabled at once, so the click command
        // refuses the panel itself.
        Box(panel, 600, 400, 1, false);
        panel.GetComponent<BoxCollider>().enabled = false;
        over.panel = panel.transform;
        over.highScore = Obj("Result", panel.transform).transform;
        Label("HighScore", over.highScore); Label("Score", over.highScore); Label("Gold", over.highScore);
        over.highScore.gameObject.SetActive(false);
        GameObject input = Obj("NameInput", panel.transform);
        // The name field starts with the text Enter Name, which show prints inside its input
        // brackets.
        input.AddComponent<InputField>().text = "Enter Name";
        over.submitText = input.transform;
        Buttons(panel.transform, over, "BtnOnClick", "Submit", "Restart", "Menu", "Option", "Box");
        // Found after Buttons so that Submit already exists.
        over.submit = panel.transform.Find("Submit");

        GameObject pauseGo = Obj("DlgPause", dlg);
        var pause = pauseGo.AddComponent<PauseDlg>();
        Buttons(pauseGo.transform, pause, "BtnOnClick", "Resume", "Restart", "Menu", "Option", "More");
        pause.btns = new List<Transform>();
        // Filled from the dialog's children right after the five buttons are made, so the list
        // holds exactly Resume, Restart, Menu, Option and More, in that order.
        foreach (Transform b in pauseGo.transform) pause.btns.Add(b);

        // The option and watch-ad dialogs are also built in the game scene, but both start hidden.
        AddOption(dlg).gameObject.SetActive(false);
        Confirm<WatchAdDlg>("WatchAdDlg", dlg, "Yes", "No").gameObject.SetActive(false);

        GameObject guideGo = Obj("Guide", dlg);
        var guide = guideGo.AddComponent<GuideDlg>();
        GameObject speedUp = Label("SpeedUp", guideGo.transform, "Touch and hold to speed up").gameObject;
        speedUp.AddComponent<GestureTouchInputControl>();
        GameObject jump = Label("Jump", guideGo.transform, "Swipe up to jump").gameObject;
        jump.AddComponent<GestureTouchInputControl>();
        guide.speedUpTransform = speedUp.transform;
        guide.jumpTransform = jump.transform;
        // Both guide labels carry gesture input controls and start hidden.
        speedUp.SetActive(false);
        jump.SetActive(false);
        guide.animalSkillGuides = new List<GuideDlg.AnimalSkill>();
        string[] skills = { "Eats the riders it runs into", "Jumps higher", "Rushes through riders and obstacles" };
        // Starts at 1, so the Horse gets no skill guide. skills[i - 1] pairs the Smilodon with the
        // eating text, the Rabbit with jumping and the Rhinoceros with rushing, matching their
        // skill types.
        for (int i = 1; i < Motos.Length; i++)
            guide.animalSkillGuides.Add(new GuideDlg.AnimalSkill { animalType = (Global.MotoType)i, guideTransform = Label(Motos[i].name + "Guide", guideGo.transform, skills[i - 1]).transform });
        foreach (GuideDlg.AnimalSkill skill in guide.animalSkillGuides) skill.guideTransform.gameObject.SetActive(false);
        // The guide children are hidden first and then the guide itself, so showing the guide
        // shows no child until that child is activated.
        guideGo.SetActive(false);

        GameObject camera = Obj("MainCamera", null, 0, 3, -6);
        camera.tag = "MainCamera";
        // The game camera sits 3 up and 6 behind the origin, tilted down 15 degrees, and it also
        // carries the Game component.
        camera.transform.eulerAngles = new Vector3(15, 0, 0);
        var game = camera.AddComponent<Game>();
        game.cameraSet = new Game.CameraSet { sceneCamera = camera.AddComponent<Camera>() };

        GameObject sceneGo = Obj("GameScene");
        var scene = sceneGo.AddComponent<GameScene>();
        scene.roadHalfSize = GlobalOld.ROAD_HALF_SIZE;
        scene.warnningLine = GlobalOld.WARNNING_LINE;
        scene.minSceneLoop = GlobalOld.MIN_SCENE_LOOP;
        scene.maxSceneLoop = GlobalOld.MAX_SCENE_LOOP;
        scene.maxSceneNum = 2;
        scene.cameraWithSceneDis = 10;
        // Two entries, matching maxSceneNum 2, and both use the same prefab.
        scene.checkPointPrefabs = new List<GameObject> { CheckPoint, CheckPoint };
        var roads = new List<SceneObject>();
        for (int i = 0; i < 4; i++)
        {
            var road = Obj("Road" + i, sceneGo.transform).AddComponent<SceneObject>();
            // Four road pieces of length 100 whose idx alternates 0, 1, 0, 1, so only two kinds
            // are used, in line with maxSceneNum 2.
            road.idx = i % 2;
            road.sceneLength = 100;
            roads.Add(road);
        }
        scene.scenes = roads.ToArray();

        var npcs = Obj("NpcCarManager").AddComponent<NpcCarManager>();
        npcs.npcCarWithPos = 80;
        npcs.npcCarGenerateIntervalDis = 40;
        npcs.npcCarGenerateNum = 1;
        npcs.npcCarGenerateProbability = 0.7f;
        // Wrapped in a new list so each manager has its own copy of the positions.
        npcs.npcCarGeneratePosX = new List<float>(GlobalOld.RANDOM_OBJ_POSX);
        npcs.npcGoldCarPrefab = NpcGoldCar;

        var items = Obj("ItemManager").AddComponent<ItemManager>();
        items.itemGeneratePosX = new List<float>(GlobalOld.RANDOM_OBJ_POSX);
        items.itemGenerateProbabilitys = new List<float> { 0.9f, 0.5f };
        items.itemGenerateIntervalDis = 30;
        items.itemWithPos = 80;
        items.goldOverObstacleProbability = 0.5f;
        // Parallel arrays indexed by item type values 0 to 8. The nine probabilities add up to
        // 1.00 (0.2 + 0.35 + 0.03 + 0.06 + 0.06 + 0.05 + 0.08 + 0.09 + 0.08).
        float[] probability = { 0.2f, 0.35f, 0.03f, 0.06f, 0.06f, 0.05f, 0.08f, 0.09f, 0.08f };
        int[] count = { 4, 20, 2, 2, 2, 2, 2, 2, 2 };
        float[] reward = { 0, 10, 100, 0, 0, 0, 10, 0.25f, 0 };
        items.items = new List<ItemManager.Item>();
        for (int i = 0; i < 9; i++)
        {
            // Each cast value must have an entry in Items, which holds every type except None; the
            // item name is the enum name.
            var type = (ItemControl.ItemType)i;
            items.items.Add(new ItemManager.Item { name = type.ToString(), type = type, itemPrefab = Items[type], createNum = count[i], appearProbablity = probability[i], addReward = reward[i] });
        }
        // Special mode draws BigGold at 0.7 and Bomb at 0.3, which add up to 1, using their
        // separate prefabs.
        items.specialModelItems = new List<ItemManager.Item>
        {
            new ItemManager.Item { name = "BigGold", type = ItemControl.ItemType.BigGold, itemPrefab = SpecialBigGold, createNum = 10, appearProbablity = 0.7f, addReward = 100 },
            new ItemManager.Item { name = "Bomb", type = ItemControl.ItemType.Bomb, itemPrefab = SpecialBomb, createNum = 5, appearProbablity = 0.3f },
        };
        items.changeItems = new List<ItemManager.ChangeItem>();
        for (int i = 1; i < Motos.Length; i++)
            items.changeItems.Add(new ItemManager.ChangeItem { name = Motos[i].name, changeType = (Global.MotoType)i, appearProbablity = 1f / 3, changeTime = 10 });

        // Same Global settings as the menu, but the game plays only GameBG1.
        AddGlobal();
        AddAudio(GameBG1);
    }
}

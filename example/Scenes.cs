// The example's scenes, built in code as the engine would load them from scene files: the objects
// of each scene with the classes of src/ and the stand-in's components, every serialized field that
// the scripts read set as the engine's editor would, and blank placeholder art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Each scene is registered as a builder callback that creates GameObjects, adds components and
/// sets their serialized fields by name through EngineHost.SetField. Each field name string
/// therefore has to match the script's field exactly, spelling included, such as "backgorund",
/// "treshold" or "noiseMapStrenght".
/// </summary>
public static class Scenes
{
    // Vertex colours of the placeholder meshes that the PaintableMasks look for.
    static readonly Color32 HeadMask = new Color32(255, 0, 255, 255);
    /// <summary>
    /// Odd and even mask colours mark the chest mesh parts; Snow marks the snow-wall vertices.
    /// Plain appears in no mask array here.
    /// </summary>
    static readonly Color32 OddMask = new Color32(255, 0, 0, 255);
    static readonly Color32 EvenMask = new Color32(0, 0, 255, 255);
    static readonly Color32 SnowMask = new Color32(0, 255, 0, 255);
    static readonly Color32 Plain = new Color32(255, 255, 255, 255);

    /// <summary>
    /// Runner's scene argument has to equal one of these names. The default "Game" is the full
    /// scene; the others are small test or example scenes.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Game", BuildGame);
        // The ad example scenes each hold just one object carrying the scene's script.
        EngineHost.RegisterScene("AdinCubeExample", () => Make<AdinCubeExample>("AdinCubeExample"));
        EngineHost.RegisterScene("InterstitialScene", () => Make<InterstitialScene>("InterstitialScene"));
        EngineHost.RegisterScene("BannerScene", () => Make<BannerScene>("BannerScene"));
        EngineHost.RegisterScene("RewardedScene", () => Make<RewardedScene>("RewardedScene"));
        EngineHost.RegisterScene("CarrierTest", BuildCarrierTest);
        EngineHost.RegisterScene("InstantiatingTest", BuildInstantiatingTest);
    }

    static void BuildCarrierTest()
    {
        Carrier carrier = Make<Carrier>("Carrier");
        // The three points make an L: from the origin, 4 units along +Z, then 4 along +X.
        Transform from = Node("From", null, new Vector3(0, 0, 0));
        Transform through = Node("Through", null, new Vector3(0, 0, 4));
        Transform to = Node("To", null, new Vector3(4, 0, 4));
        Make<CarrierTest>("CarrierTest", null, ("from", from), ("through", through), ("to", to), ("carrier", carrier));
    }

    static void BuildInstantiatingTest()
    {
        InstantiatingTest test = Make<InstantiatingTest>("InstantiatingTest");
        // The reference object is a child of the test object, placed at its local origin.
        Set(test, ("reference", Node("Reference", test.transform, Vector3.zero).gameObject));
    }

    static void BuildGame()
    {
        // Fog is turned on here; each colour theme supplies fogStart 6 and fogEnd 30.
        RenderSettings.fog = true;

        // These materials are shared: GraphicManager receives them, and its presets name other
        // shaders for each quality level.
        Material water = MakeMaterial("Water", "Custom/Water");
        Material towerElements = MakeMaterial("TowerElements", "Custom/VertexColor");
        Material vertexColor = MakeMaterial("VertexColor", "Custom/VertexColor");
        Material rocks = MakeMaterial("Rocks", "Custom/VertexColorDepth");
        Material legs = MakeMaterial("Legs", "Custom/VertexColorDepth");
        Material bridge = MakeMaterial("Bridge", "Custom/VertexColor");

        // Camera, light, water.
        GameObject cameraObject = new GameObject("Camera");
        // The camera sits 1.4 up and 1.8 behind the origin, pitched 25 degrees down, looking along
        // +Z toward the tower area.
        cameraObject.transform.position = new Vector3(0, 1.4f, -1.8f);
        cameraObject.transform.eulerAngles = new Vector3(25, 0, 0);
        Camera camera = Add<Camera>(cameraObject);
        camera.backgroundColor = new Color(0.7f, 0.85f, 0.92f);
        Add<CameraBackgroundColor>(cameraObject);
        // The Animator is added to the camera object and the same instance is handed to
        // CameraAnimator.
        Add<CameraAnimator>(cameraObject, ("animator", Add<Animator>(cameraObject)));
        // The camera is the only follower of the player.
        Make<PlayerFollowers>("PlayerFollowers", null, ("followers", new[] { cameraObject.transform }));
        Light light = Make<Light>("Light");
        light.transform.eulerAngles = new Vector3(50, -30, 0);
        Waves waves = Make<Waves>("Water", null,
            ("vertexPostitionRandomization", 0.1f), ("noiseSpeed", 0.3f), ("noiseMapStrenght", 0.05f),
            ("noiseMapScale", 0.5f), ("waveSpeed", 0.5f), ("waveFrequency", 1f), ("waveAmplitude", 0.05f));
        // A 9x9 grid with step 1 spans -4..4, so with the water centred at z 4 it covers x -4..4
        // and z 0..8, just below y 0.
        waves.transform.position = new Vector3(0, -0.1f, 4);
        Shape(waves.gameObject, Grid("WaterGrid", 9, 1f));

        // Level, generators and rewards.
        Make<Game>("Game", null, ("desiredLevel", -1));
        Make<Level>("Level");
        // Each prefab gets its scale and a placeholder mesh, then is made a prefab, so it acts as
        // a template rather than an object placed in the scene.
        PoolableMonoBehaviour bridgePrefab = Prefab(Make<PoolableMonoBehaviour>("Bridge"), new Vector3(0.5f, 0.2f, 1.5f));
        Island islandPrefab = Prefab(Make<Island>("Island"), new Vector3(2.5f, 0.5f, 2.5f));
        Make<LevelGenerator>("LevelGenerator", null, ("bridgePrefab", bridgePrefab), ("islandPrefab", islandPrefab));
        Make<EnvironmentGenerator>("EnvironmentGenerator", null,
            ("rockPrefabs", new[] { Prefab(Make<EnvironmentElement>("Rock1"), Vector3.one), Prefab(Make<EnvironmentElement>("Rock2"), Vector3.one) }),
            ("glacierPrefabs", new[] { Prefab(Make<EnvironmentElement>("Glacier1"), Vector3.one), Prefab(Make<EnvironmentElement>("Glacier2"), Vector3.one) }));
        Make<TowerManager>("TowerManager", null, ("towersPrefabs", TowerPrefabs()), ("heightRandomnes", 1f));
        Ruby ruby = Prefab(Make<Ruby>("Ruby"), new Vector3(0.2f, 0.2f, 0.2f));
        SnowChest chest = Chest();
        Make<RewardManager>("RewardManager", null, ("rubyPrefab", ruby), ("box", chest));

        // Obstacles: three rings of walls around the tower, inside the player's distance (1.97).
        Obstacles obstacles = Make<Obstacles>("Obstacles");
        // The ObstacleAnimator shares the Obstacles object; invisibleY -0.3 lies below the water
        // level of -0.1.
        ObstacleAnimator obstacleAnimator = Add<ObstacleAnimator>(obstacles.gameObject, ("invisibleY", -0.3f));
        Mesh standardWall = MeshOf("StandardWall", Plain);
        // The snow-wall mesh has four SnowMask vertices and four Plain ones, so the SnowMask
        // filter in Ring finds the first four.
        Mesh snowWall = MeshOf("SnowWall", SnowMask, Plain);
        Mesh clearWall = MeshOf("ClearWall", Plain);
        // Each segments array has four entries, so each ring gets four walls at 0, 90, 180 and 270
        // degrees. In WallsLine1, walls 1 and 3 are standard with 8 and 16 segments, and walls 2
        // and 4 are snow walls with 12 and 8.
        Set(obstacles, ("animator", obstacleAnimator), ("wallRows", new[]
        {
            Ring("WallsLine1", obstacles.transform, 0.6f, new[] { 8, 12, 16, 8 }, standardWall, snowWall, clearWall),
            Ring("WallsLine2", obstacles.transform, 0.9f, new[] { 12, 8, 16, 12 }, standardWall, snowWall, clearWall),
            Ring("WallsLine3", obstacles.transform, 1.2f, new[] { 16, 12, 8, 8 }, standardWall, snowWall, clearWall),
        }));
        Make<MovementsManager>("MovementsManager", null, ("movements", Movements()));

        // Players and bullets.
        Make<PlayerPool>("PlayerPool", null, ("prefabs", new[]
        {
            PlayerPrefab("PlayerRed", new Color32(220, 60, 60, 255)),
            PlayerPrefab("PlayerBlue", new Color32(60, 110, 230, 255)),
            PlayerPrefab("PlayerGreen", new Color32(60, 190, 90, 255)),
            PlayerPrefab("PlayerGold", new Color32(230, 180, 40, 255)),
        }));
        SimpleBullet bullet = Prefab(Make<SimpleBullet>("Bullet"), new Vector3(0.05f, 0.05f, 0.05f));
        BulletsManager bullets = Make<BulletsManager>("BulletsManager", null, ("simpleBulletPrefab", bullet),
            ("simpleBulletShotAudio", new AudioClip("SimpleShot")), ("superBulletShotAudio", new AudioClip("SuperShot")),
            ("bulletHitWallAudio", new AudioClip("BulletHitWall")));
        // The supershot bullet is a single inactive scene object, not a prefab, and is handed to
        // BulletsManager as its superBullet.
        GameObject superObject = new GameObject("SupershotBullet");
        superObject.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        Shape(superObject, MeshOf("SupershotBall", Plain));
        TrailRenderer trail = Add<TrailRenderer>(superObject);
        // The trail fades from 80% white to fully transparent.
        trail.startColor = new Color(1, 1, 1, 0.8f);
        trail.endColor = new Color(1, 1, 1, 0);
        SupershotBullet superBullet = Add<SupershotBullet>(superObject, ("trail", trail), ("painter", Add<PaintableVertexColor>(superObject)));
        superObject.SetActive(false);
        Set(bullets, ("superBullet", superBullet));

        // Effects.
        SimpleBulletAnimationManager bulletAnimation = Make<SimpleBulletAnimationManager>("SimpleBulletAnimationManager");
        Set(bulletAnimation, ("destroyParticle", Particles("BulletDestroyParticles", bulletAnimation.transform, 0.5f)));
        RubyParticleManager rubyParticles = Make<RubyParticleManager>("RubyParticleManager");
        Set(rubyParticles, ("particle", Particles("RubyParticles", rubyParticles.transform, 0.5f)));
        TowerAppearenceParticlesManager appearance = Make<TowerAppearenceParticlesManager>("TowerAppearenceParticlesManager");
        Set(appearance, ("particles", Particles("AppearenceParticles", appearance.transform, 1f)), ("towerAppearenceSound", new AudioClip("TowerAppearence")));
        TowerTopSnowController snow = Make<TowerTopSnowController>("TowerTopSnowController");
        Set(snow, ("snowPrefabs", new[] { SnowPrefab("Snow1"), SnowPrefab("Snow2") }),
            ("snowDestroyParticles", Particles("SnowDestroyParticles", snow.transform, 0.5f)));
        // The height colour runs from transparent white to opaque white; the count TextMesh is a
        // child that starts at "0".
        TowerHeightManager height = Make<TowerHeightManager>("TowerHeightManager", null,
            ("startColor", new Color(1, 1, 1, 0)), ("finalColor", new Color(1, 1, 1, 1)));
        TextMesh towerCount = Make<TextMesh>("TowerCount", height.transform);
        towerCount.text = "0";
        Set(height, ("textMesh", towerCount));
        Make<TowerAudioManager>("TowerAudioManager", null, ("impactClips", new[]
        {
            new AudioClip("Impact1"), new AudioClip("Impact2"), new AudioClip("Impact3"), new AudioClip("Impact4"), new AudioClip("Impact5"),
        }));
        AudioManager audio = Make<AudioManager>("AudioManager", null, ("rewardImpact", new AudioClip("RewardImpact")),
            ("supershotCollectAudio", new AudioClip("SupershotCollect")), ("snowDestroy", new AudioClip("SnowDestroy")));
        // The AudioSource is added to the AudioManager's own object and assigned as its source.
        Set(audio, ("source", Add<AudioSource>(audio.gameObject)));
        // Each theme's colours are given in Theme's parameter order: odd, even, water, water
        // depth, sky, obstacles.
        Make<ColorThemeManager>("ColorThemeManager", null, ("camera", camera), ("light", light), ("water", water), ("colorThemes", new[]
        {
            Theme(new Color32(230, 90, 80, 255), new Color32(250, 240, 230, 255), new Color32(60, 150, 200, 255), new Color32(20, 60, 120, 255), new Color32(180, 215, 235, 255), new Color32(70, 80, 110, 255)),
            Theme(new Color32(250, 180, 60, 255), new Color32(90, 60, 140, 255), new Color32(70, 90, 160, 255), new Color32(30, 30, 80, 255), new Color32(240, 170, 150, 255), new Color32(60, 40, 80, 255)),
            Theme(new Color32(60, 180, 140, 255), new Color32(240, 250, 245, 255), new Color32(40, 170, 170, 255), new Color32(10, 80, 90, 255), new Color32(200, 240, 230, 255), new Color32(40, 90, 90, 255)),
        }));
        // Presets map quality levels 0, 1 and 2 to a water shader, two vertex-colour shaders and a
        // resolution factor of 0.5, 0.75 or 1.
        Make<GraphicManager>("GraphicManager", null, ("water", water), ("towerElements", towerElements), ("vertexColor", vertexColor),
            ("rocks", rocks), ("legs", legs), ("bridge", bridge), ("graphicPresets", new[]
            {
                Preset("Low", 0, "Custom/WaterSimple", "Custom/VertexColorUnlit", "Custom/VertexColorUnlit", 0.5f),
                Preset("Medium", 1, "Custom/WaterSimple", "Custom/VertexColor", "Custom/VertexColorDepth", 0.75f),
                Preset("High", 2, "Custom/Water", "Custom/VertexColor", "Custom/VertexColorDepth", 1f),
            }));

        // Input and services.
        InputManager input = Make<InputManager>("InputManager");
        // Both inputs are children of the InputManager and are listed keyboard first.
        KeyboardInput keyboard = Make<KeyboardInput>("KeyboardInput", input.transform);
        MobileInput mobile = Make<MobileInput>("MobileInput", input.transform);
        Set(input, ("inputs", new IInput[] { keyboard, mobile }));
        Make<InternetManager>("InternetManager");
        AdManager ads = Make<AdManager>("AdManager");
        Make<RewardedVideoShower>("RewardedVideoShower");
        LeaderboardController leaderboard = Make<LeaderboardController>("LeaderboardController");
        Make<PlayerStats>("PlayerStats");

        // The UI is built last so that its buttons can be wired to the mobile input, the ad
        // manager and the leaderboard created above.
        BuildUi(mobile, ads, leaderboard);
    }

    static void BuildUi(MobileInput mobile, AdManager ads, LeaderboardController leaderboard)
    {
        // The canvas is only a RectTransform root that holds every UI object.
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;

        // HUD.
        LevelController levelController = Ui<LevelController>("LevelController", canvas,
            ("inactiveColor", new Color(1, 1, 1, 0.35f)), ("activeColor", Color.white));
        // The island toggle has no parent and is made a prefab, so it is a template and not part
        // of the HUD.
        Image islandToggle = Ui<Image>("IslandToggle", null);
        EngineHost.MakePrefab(islandToggle);
        Set(levelController, ("islandTogglePrefab", islandToggle),
            ("layout", (RectTransform)Ui<HorizontalLayoutGroup>("IslandToggles", levelController.transform).transform),
            ("level", Label("LevelText", levelController.transform, "LEVEL 1")),
            ("score", Label("ScoreText", levelController.transform, "0")));
        RubyCounter rubyCounter = Ui<RubyCounter>("RubyCounter", canvas);
        Set(rubyCounter, ("text", Label("Rubies", rubyCounter.transform, "0")));
        Text bestScore = Label("BestScore", canvas, "best: 0");
        FPSMeter fps = Ui<FPSMeter>("FPSMeter", canvas);
        Set(fps, ("fpsText", Label("FPS", fps.transform, "60")));

        // Supershot: the button (its own images tinted, a video icon) and one icon per level.
        SuperShotButton superShot = Ui<SuperShotButton>("SuperShotButton", canvas, ("inactiveTint", new Color(0.5f, 0.5f, 0.5f, 1f)));
        // The Button goes on the SuperShotButton's own object, and clicking it fires the mobile
        // input's supershot event.
        Add<Button>(superShot.gameObject).onClick.AddListener(mobile.TriggerEventOnSuperShot);
        Image videoIcon = Ui<Image>("VideoIcon", superShot.transform);
        videoIcon.gameObject.SetActive(false);
        // Tinted images are the button's own Image, added here, plus the child icon.
        Set(superShot, ("imagesToTint", new[] { Add<Image>(superShot.gameObject), Ui<Image>("SuperShotIcon", superShot.transform) }),
            ("videoIcon", videoIcon.gameObject));
        SupershotController supershots = Ui<SupershotController>("SupershotController", canvas);
        Image icon = Ui<Image>("SupershotIcon", null);
        Ui<Image>("Ball", icon.transform);
        icon.gameObject.SetActive(false); // each icon shows when its level is reached
        EngineHost.MakePrefab(icon);
        Set(supershots, ("ballIconsLayout", Ui<HorizontalLayoutGroup>("IconsLayout", supershots.transform)), ("ballsIconPrefab", icon));

        // Views that the menu opens.
        StoreManager store = Ui<StoreManager>("StoreManager", canvas);
        // The store and quality views come before the menu because the menu's Store button
        // activates the store object.
        QualityView(canvas);

        // Menu.
        MenuController menu = Ui<MenuController>("MenuController", canvas);
        // The Store button only activates the store view's object.
        Button storeButton = Btn("Store", menu.transform, () => store.gameObject.SetActive(true));
        // The "NEW!" alert sits under the Store button and starts hidden; StoreView passes it to
        // the store as its unlocked alert.
        Text alert = Label("UnlockedAlert", storeButton.transform, "NEW!");
        alert.gameObject.SetActive(false);
        Btn("Settings", menu.transform, mobile.TriggerEventOnOpenSettings);
        Btn("Leaderboard", menu.transform, leaderboard.ButtonListenerShowLeaderBoard);
        Button rate = Btn("Rate", menu.transform, null);
        // LinkOpener is added to the Rate button's own object, so its listener can only be
        // attached after the button exists.
        rate.onClick.AddListener(Add<LinkOpener>(rate.gameObject).ButtonListener);
        Btn("Privacy", menu.transform, ads.ShowPrivacyDialog);
        // No script offers a public method for the disable-ads purchase, so nothing is wired.
        Set(menu, ("disableAdsButton", Btn("NoAds", menu.transform, null)));
        RewardTimerUi(menu.transform);

        // The store contents are built after the menu because they need the alert label created
        // under the Store button.
        StoreView(store, alert);

        // Promo videos.
        VideoAdsPlayer promo = Ui<VideoAdsPlayer>("VideoAdsPlayer", canvas);
        // The VideoPlayer shares the VideoAdsPlayer's object; each ad pairs a clip with a link.
        Set(promo, ("player", Add<VideoPlayer>(promo.gameObject)), ("ads", new[]
        {
            Ad(new VideoClip("PromoWinter", 4), "market://details?id=com.example.winterpromo"),
            Ad(new VideoClip("PromoRacer", 3), "market://details?id=com.example.racerpromo"),
        }));
        Btn("PromoVideo", promo.transform, promo.ButtonClickHandler);

        // End of a run.
        FinalMenu finalMenu = Ui<FinalMenu>("FinalMenu", canvas);
        // bestScore is the same Text placed on the HUD above, so the final menu and the HUD share
        // one label.
        Set(finalMenu, ("finalText", Label("FinalText", finalMenu.transform, "")), ("finalScore", Label("FinalScore", finalMenu.transform, "0")),
            ("bestScore", bestScore),
            ("replayButton", Btn("Replay", finalMenu.transform, mobile.TriggerEventOnRestartGame).gameObject),
            ("continueButton", Btn("Continue", finalMenu.transform, mobile.TriggerEventOnContinueGame).gameObject));
        Btn("Menu", finalMenu.transform, mobile.TriggerEventOnMenu);
        FinalMenuController finalController = Ui<FinalMenuController>("FinalMenuController", canvas);
        SecondChanceView secondChance = Ui<SecondChanceView>("SecondChanceView", canvas);
        Label("SecondChanceText", secondChance.transform, "CONTINUE?");
        Button rubyButton = Btn("Ruby", secondChance.transform, secondChance.ButtonListenerRuby);
        // The price label shows the static secondChanceRubyPrice, so it follows that value.
        Label("RubyPrice", rubyButton.transform, SecondChanceView.secondChanceRubyPrice.ToString());
        Set(secondChance, ("rubyButton", rubyButton), ("videoButton", Btn("Video", secondChance.transform, secondChance.ButtonListenerVideo)));
        Btn("No", secondChance.transform, secondChance.NoButtonListener);
        // The second-chance view starts hidden.
        secondChance.gameObject.SetActive(false);
        Set(finalController, ("secondChanceView", secondChance), ("finalMenu", finalMenu));

        // The backdrop colours run from fully transparent to 60% black.
        BackgroundController backdrop = Ui<BackgroundController>("BackgroundController", canvas,
            ("startColor", new Color(0, 0, 0, 0)), ("endColor", new Color(0, 0, 0, 0.6f)));
        Set(backdrop, ("image", Add<Image>(backdrop.gameObject)));
        ExitManager exit = Ui<ExitManager>("ExitManager", canvas);
        Label("ExitHint", exit.transform, "Press back again to exit");
    }

    static void RewardTimerUi(Transform menu)
    {
        // rewardInterval and timeToWait are serialized fields set to 60 and -1.
        RewardTimer reward = Ui<RewardTimer>("RewardTimer", menu, ("rewardInterval", 60), ("timeToWait", -1),
            ("audioClip", new AudioClip("DailyReward")));
        GameObject timer = Ui<RectTransform>("Timer", reward.transform).gameObject;
        Button claim = Btn("Claim", reward.transform, reward.RewardBtn);
        claim.gameObject.SetActive(false); // the countdown shows until the reward is due
        // The hours, minutes and seconds labels are children of the Timer object, so hiding Timer
        // hides all three.
        Set(reward, ("hours", Label("Hours", timer.transform, "00")), ("minutes", Label("Minutes", timer.transform, "00")),
            ("seconds", Label("Seconds", timer.transform, "00")), ("timer", timer), ("button", claim.gameObject),
            ("animation", Add<Animation>(reward.gameObject)));
    }

    static QualitySettingsMenuController QualityView(Transform canvas)
    {
        QualitySettingsMenuController quality = Ui<QualitySettingsMenuController>("QualitySettingsMenuController", canvas);
        Label("SettingsTitle", quality.transform, "GRAPHICS");
        string[] names = { "Low", "Medium", "High" };
        var toggles = new ToggleButton[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // The copy gives each closure its own level. Capturing i directly would share one
            // variable, which ends at 3, so every button would call HandleButton(3).
            int level = i;
            Button button = Btn(names[i], quality.transform, () => quality.HandleButton(level));
            // The ToggleButton, its Image and the button share one object; the label child shows
            // the level name in capitals.
            toggles[i] = Add<ToggleButton>(button.gameObject, ("image", Add<Image>(button.gameObject)),
                ("text", Label(names[i] + "Label", button.transform, names[i].ToUpperInvariant())));
        }
        // The toggles are ordered by level, matching the indices passed to HandleButton.
        Set(quality, ("toggles", toggles));
        Btn("SettingsBack", quality.transform, quality.OnEscape);
        return quality;
    }

    static void StoreView(StoreManager store, Text alert)
    {
        Transform view = store.transform;
        Label("StoreTitle", view, "STORE");
        // Red is unlocked and free, Blue costs 100, Green needs a LevelAchievement with treshold 2
        // and Gold a TimeAchievement with treshold 3. playerIndex 0 to 3 follows the PlayerPool
        // prefab order.
        StoreItem[] items =
        {
            Item<BuyStoreItem>("StoreItemRed", 0, ("isUnlocked", true), ("price", 0)),
            Item<BuyStoreItem>("StoreItemBlue", 1, ("price", 100)),
            Item<AchieveStoreItem>("StoreItemGreen", 2, ("achievement", Asset<LevelAchievement>("LevelAchievement", ("treshold", 2)))),
            Item<AchieveStoreItem>("StoreItemGold", 3, ("achievement", Asset<TimeAchievement>("TimeAchievement", ("treshold", 3)))),
        };
        var slots = new StoreSlot[items.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            // Copied for the same reason as in QualityView: each slot's click must pass its own
            // index, 0 to 3.
            int index = i;
            string name = "Slot" + (i + 1);
            slots[i] = Ui<StoreSlot>(name, view);
            Add<Button>(slots[i].gameObject).onClick.AddListener(() => store.OnSlotClick(index));
            // There is one slot per item. Each slot gets a Button calling OnSlotClick with its
            // index, plus background and image children.
            Set(slots[i], ("backgorund", Ui<Image>(name + "Background", slots[i].transform).transform),
                ("image", Ui<Image>(name + "Image", slots[i].transform)));
        }
        Transform indicator = Ui<Image>("ActiveSlotIndicator", view).transform;
        Transform popUpHolder = Ui<RectTransform>("PopUpHolder", view);
        GameObject achievementPopUp = Ui<RectTransform>("AchievementPopUp", view).gameObject;
        Text info = Label("AchievementInfo", achievementPopUp.transform, "");
        Text stats = Label("AchievementStats", achievementPopUp.transform, "");
        // Both pop-ups start hidden.
        achievementPopUp.SetActive(false);
        GameObject pricePopUp = Ui<RectTransform>("PricePopUp", view).gameObject;
        Text price = Label("Price", pricePopUp.transform, "");
        Button buy = Btn("Buy", pricePopUp.transform, store.BuyBtn);
        pricePopUp.SetActive(false);
        Btn("StoreBack", view, store.OnEscape);
        // Every reference the store reads is assigned in one call, including the menu's alert
        // object.
        Set(store, ("achievementPopUp", achievementPopUp), ("txtAchievementInfo", info), ("txtAchievementStats", stats),
            ("priceInfoView", pricePopUp), ("priceInfoViewButton", buy.gameObject), ("txtPrice", price),
            ("slots", slots), ("items", items), ("activeSlotIndicator", indicator), ("itemUnlockedAlert", alert.gameObject),
            ("backgroundPopUpHolder", popUpHolder));
    }

    // ---- Prefabs and assets of the Game scene ----

    static Tower[] TowerPrefabs()
    {
        // One thin TowerElement template, scaled 0.5 by 0.05 by 0.5 and made a prefab, is shared
        // by both towers.
        TowerElement element = Make<TowerElement>("TowerElement");
        element.transform.localScale = new Vector3(0.5f, 0.05f, 0.5f);
        Add<MeshFilter>(element.gameObject);
        Set(element, ("hitParticles", Particles("HitParticles", element.transform, 0.5f)));
        EngineHost.MakePrefab(element);
        Mesh mesh = MeshOf("TowerElementMesh", Plain);

        var height = Asset<HeightBehaviour>("Height");
        // RandInt(6, 12) stores 6 as value and 12 as maxValue; the taper scales from (1,1,1)
        // toward a symmetric factor drawn from 0.6 to 0.9.
        var taper = Asset<ScaleBehaviour>("Taper", ("range", RandInt(6, 12)), ("useRepeatMode", true),
            ("from", Asset<FloatVector3>("One", ("x", Float(1)), ("y", Float(1)), ("z", Float(1)))),
            ("to", Asset<SimetricVector>("Narrow", ("value", RandomFloat(0.6f, 0.9f)))));
        var twist = Asset<RotationBehaviour>("Twist", ("range", RandInt(4, 10)), ("angleStep", RandomFloat(5, 15)));
        var sway = Asset<PositionBehaviour>("Sway", ("range", RandInt(8, 16)), ("useRepeatMode", false),
            ("halfExtends", Asset<FloatVector3>("SwayExtends", ("x", RandomFloat(0.02f, 0.06f)), ("y", Float(0)), ("z", RandomFloat(0, 0.04f)))));
        // The same taper, twist and height asset objects appear in several combinations, and
        // height comes last in each.
        var twisted = Asset<CombiningBehaviour>("Twisted", ("behaviours", new TowerGenerationBehaviour[] { taper, twist, height }));
        var swaying = Asset<CombiningBehaviour>("Swaying", ("behaviours", new TowerGenerationBehaviour[] { sway, taper, twist, height }));
        var straight = Asset<CombiningBehaviour>("Straight", ("behaviours", new TowerGenerationBehaviour[] { height }));

        // TowerA uses the twisted or swaying generators, TowerB the straight or twisted ones.
        return new[]
        {
            TowerPrefab("TowerA", element, mesh, twisted, swaying),
            TowerPrefab("TowerB", element, mesh, straight, twisted),
        };
    }

    static Tower TowerPrefab(string name, TowerElement element, Mesh mesh, params TowerGenerationBehaviour[] generators)
    {
        Tower tower = Make<Tower>(name);
        // The TowerAnimatior shares the tower's object and waits 0.3 before starting.
        TowerAnimatior animator = Add<TowerAnimatior>(tower.gameObject, ("startDelay", 0.3f));
        Set(tower, ("baseElement", element), ("originalMesh", mesh), ("generators", generators), ("animator", animator));
        return EngineHost.MakePrefab(tower);
    }

    /// <summary>The box on the last island: its opening clip calls the confetti, then the opened event.</summary>
    static SnowChest Chest()
    {
        GameObject chest = new GameObject("SnowChest");
        chest.transform.localScale = new Vector3(0.4f, 0.3f, 0.4f);
        Animator animator = Add<Animator>(chest);
        SkinnedMeshRenderer renderer = Add<SkinnedMeshRenderer>(chest);
        // The mask order, Odd then Even, matches oddIndex 0 and evenIndex 1 set below.
        Color32[] mask = { OddMask, EvenMask };
        // The snow mesh has odd, even and plain vertices; the chest mesh only odd and even ones.
        MeshPaintableMask snowPaint = Make<MeshPaintableMask>("SnowMesh", chest.transform, ("mask", mask),
            ("sourceMesh", MeshOf("SnowChestMesh", OddMask, EvenMask, Plain)));
        MeshPaintableMask chestPaint = Make<MeshPaintableMask>("ChestMesh", chest.transform, ("mask", mask),
            ("sourceMesh", MeshOf("ChestMesh", OddMask, EvenMask)));
        SnowChest box = Add<SnowChest>(chest,
            ("shotParticles", Particles("ChestShotParticles", chest.transform, 0.3f)), ("animator", animator), ("paintable", snowPaint),
            ("confetti", new[] { Particles("Confetti1", chest.transform, 1f), Particles("Confetti2", chest.transform, 1f) }),
            ("evenIndex", 1), ("oddIndex", 0), ("rotationTime", 0.5f), ("openingSound", new AudioClip("ChestOpening")),
            ("snowDestroy", Particles("SnowDestroy", chest.transform, 0.5f)), ("usualMeshPaint", chestPaint), ("meshRenderer", renderer));
        var opening = new AnimationClip { name = "ChestOpening" };
        // The confetti event is at 0.4 s and the opened event at 1 s, so the confetti always comes
        // first.
        opening.AddEvent(new AnimationEvent { time = 0.4f, functionName = "AnimationEventOnPlayConfetti" });
        opening.AddEvent(new AnimationEvent { time = 1f, functionName = "AnimationEventOnOpened" });
        EngineHost.Tie(animator, Box.isOpening, opening);
        return box;
    }

    /// <summary>A ring of walls placed on its circle, standard and snow walls by turns; walls start hidden.</summary>
    static WallsLine Ring(string name, Transform parent, float radius, int[] segments, Mesh standardMesh, Mesh snowMesh, Mesh clearMesh)
    {
        // For four walls the angles are 0, 90, 180 and 270. Rotating (0,0,r) by 90 degrees gives
        // (r,0,0), so with radius 0.6 the second wall sits at (0.6,0,0) and faces the same angle.
        WallsLine line = Make<WallsLine>(name, parent);
        var walls = new Wall[segments.Length];
        for (int i = 0; i < walls.Length; i++)
        {
            float angle = 360f * i / walls.Length;
            GameObject wall = new GameObject(name + "Wall" + (i + 1));
            // Passing false keeps the local values set next instead of preserving world position.
            wall.transform.SetParent(line.transform, false);
            wall.transform.localPosition = Quaternion.Euler(0, angle, 0) * new Vector3(0, 0, radius);
            wall.transform.localEulerAngles = new Vector3(0, angle, 0);
            MeshFilter filter = Add<MeshFilter>(wall);
            // Even indices get standard walls and odd ones snow walls, so four segments give two
            // of each.
            if (i % 2 == 0)
            {
                filter.sharedMesh = standardMesh;
                walls[i] = Add<StandardWall>(wall, ("segments", segments[i]), ("paint", Add<PaintableVertexColor>(wall)));
            }
            else
            {
                filter.sharedMesh = snowMesh;
                // The snow wall's mask reads the same MeshFilter and looks for SnowMask vertices.
                FilterPaintableMask paint = Add<FilterPaintableMask>(wall, ("meshFilter", filter), ("mask", new[] { SnowMask }));
                walls[i] = Add<SnowWall>(wall, ("segments", segments[i]), ("paint", paint), ("clearMesh", clearMesh));
            }
            // Obstacles.Enable shows walls one by one; a wall active from the start would always block.
            wall.SetActive(false);
        }
        // The background and destroy particles belong to the ring; the particle renderer and
        // transform are added on the particle object and assigned for the WallsLine to use.
        GameObject background = new GameObject(name + "Background");
        background.transform.SetParent(line.transform, false);
        Shape(background, MeshOf(name + "BackgroundMesh", Plain));
        ParticleSystem destroy = Particles(name + "DestroyParticles", line.transform, 0.5f);
        Set(line, ("walls", walls), ("background", background), ("radius", radius), ("destroyParticles", destroy),
            ("destroyParticlesRenderer", Add<ParticleSystemRenderer>(destroy.gameObject)), ("destroyParticlesT", destroy.transform));
        return line;
    }

    /// <summary>Price levels: 0 buys a constant turn, 10 an accelerating one, 20 a variable one.</summary>
    static MovementTypeHolder[] Movements()
    {
        // Constant movement picks its direction from -1 or 1. The variable movement starts at
        // direction 1 and then uses OneOf for its direction.
        var constant = Asset<ConstantMovement>("ConstantMovement", ("startSpeed", RandomFloat(20, 35)), ("startDirection", OneOf(-1, 1)));
        var accelerated = Asset<AcceleratedMovement>("AcceleratedMovement", ("startSpeed", Float(30)), ("startDirection", OneOf(-1, 1)),
            ("startInterval", Float(2)), ("runtimeInterval", RandomFloat(1.5f, 3)), ("speed", RandomFloat(20, 60)));
        var variable = Asset<VariableMovement>("VariableMovement", ("startSpeed", Float(45)), ("startDirection", Float(1)),
            ("startInterval", Float(2)), ("runtimeInterval", RandomFloat(1.5f, 2.5f)), ("speed", RandomFloat(30, 60)),
            ("direction", OneOf(-1, 1)));
        // Higher prices add the tougher types: price 10 mixes accelerated with constant, price 20
        // variable with accelerated.
        return new[]
        {
            Set(new MovementTypeHolder(), ("price", 0), ("movements", new Movement[] { constant })),
            Set(new MovementTypeHolder(), ("price", 10), ("movements", new Movement[] { accelerated, constant })),
            Set(new MovementTypeHolder(), ("price", 20), ("movements", new Movement[] { variable, accelerated })),
        };
    }

    /// <summary>A cart facing +Z with its muzzle ahead, a head mask, shot particles and three supershot colours.</summary>
    static Player PlayerPrefab(string name, Color32 startColor)
    {
        // Player, Carrier, PlayerShooting and Animator all share the prefab's root object.
        GameObject go = new GameObject(name);
        Player player = Add<Player>(go);
        Carrier carrier = Add<Carrier>(go);
        PlayerShooting shooting = Add<PlayerShooting>(go);
        Animator animator = Add<Animator>(go);
        Shape(go, MeshOf(name + "Cart", Plain));
        Transform muzzle = Node("Muzzle", go.transform, new Vector3(0, 0.3f, 0.25f));
        // The head mesh's HeadMask vertices come first, matching headMaskIndex 0 below.
        PaintableMask head = Make<MeshPaintableMask>("Head", go.transform, ("sourceMesh", MeshOf(name + "Head", HeadMask, Plain)),
            ("mask", new[] { HeadMask }));
        Set(shooting, ("muzzle", muzzle), ("animator", animator), ("head", head), ("player", player),
            ("shotParticles", Particles("ShotParticles", go.transform, 0.3f)), ("startColor", startColor), ("headMaskIndex", 0),
            ("supershotColors", new[] { new Color32(255, 200, 0, 255), new Color32(255, 110, 0, 255), new Color32(255, 0, 90, 255) }));
        Set(player, ("playerShooting", shooting), ("carrier", carrier));
        return EngineHost.MakePrefab(player);
    }

    static GameObject SnowPrefab(string name)
    {
        GameObject snow = new GameObject(name);
        Shape(snow, MeshOf(name + "Mesh", Plain));
        return EngineHost.MakePrefab(snow);
    }

    /// <summary>
    /// All themes share fog 6 to 30 and a warm white light; only the six passed colours differ.
    /// </summary>
    static ColorTheme Theme(Color32 odd, Color32 even, Color32 water, Color32 depth, Color32 sky, Color32 obstacles) => new ColorTheme
    {
        fogStart = 6, fogEnd = 30, oddColor = odd, evenColor = even, waterColor = water, waterDepthColor = depth,
        skyColor = sky, obstaclesColor = obstacles, lightColor = new Color32(255, 250, 240, 255),
    };

    /// <summary>
    /// Shaders are looked up by name, so each name must match a known shader.
    /// </summary>
    static GraphicPreset Preset(string name, int qualityLevel, string water, string vertexColor, string vertexColorDepth, float resolution) =>
        Asset<GraphicPreset>(name, ("qualityLevel", qualityLevel), ("waterShader", Shader.Find(water)),
            ("vertexColorShader", Shader.Find(vertexColor)), ("vertexColorDepthShader", Shader.Find(vertexColorDepth)), ("resolution", resolution));

    /// <summary>
    /// playerIndex and the sprite are set first; any extra field is set after them and would
    /// override one of the same name.
    /// </summary>
    static T Item<T>(string name, int playerIndex, params (string field, object value)[] fields) where T : StoreItem
    {
        T item = Asset<T>(name, ("playerIndex", playerIndex), ("image", new Sprite(name + "Sprite")));
        return Set(item, fields);
    }

    static VideoAd Ad(VideoClip clip, string url)
    {
        // Held as object so every field is set on one boxed instance. If VideoAd is a value type,
        // passing it as T would hand SetField a fresh copy each time and lose the writes.
        object ad = new VideoAd();
        Set(ad, ("clip", clip), ("url", url));
        return (VideoAd)ad;
    }

    static FloatVariable Float(float value) => Asset<FloatVariable>("Float", ("value", value));

    /// <summary>
    /// The minimum is stored as value and the maximum as secondValue; OneOf uses the same two
    /// fields for its two choices.
    /// </summary>
    static RandomFloatVariable RandomFloat(float min, float max) => Asset<RandomFloatVariable>("RandomFloat", ("value", min), ("secondValue", max));

    static OneOfFloatVariable OneOf(float a, float b) => Asset<OneOfFloatVariable>("OneOfFloat", ("value", a), ("secondValue", b));

    /// <summary>
    /// Unlike the float variables, the upper bound is stored in maxValue.
    /// </summary>
    static RandomInt RandInt(int min, int max) => Asset<RandomInt>("RandomInt", ("value", min), ("maxValue", max));

    // ---- Helpers ----

    /// <summary>A GameObject with the component T, under parent, with the given fields set.</summary>
    static T Make<T>(string name, Transform parent = null, params (string field, object value)[] fields) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return Add<T>(go, fields);
    }

    /// <summary>A UI GameObject (with a RectTransform) holding T.</summary>
    static T Ui<T>(string name, Transform parent, params (string field, object value)[] fields) where T : Component
    {
        // The RectTransform is given at construction, so the transform is a RectTransform from the
        // start, which the cast in BuildUi relies on.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return Add<T>(go, fields);
    }

    /// <summary>The object's component T (added when missing), with the given fields set.</summary>
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        // Reuses an existing component of that type, so repeated calls on one object return the
        // same component and only set fields on it.
        T component = go.GetComponent<T>();
        if (component == null) component = go.AddComponent<T>();
        return Set(component, fields);
    }

    static T Set<T>(T target, params (string field, object value)[] fields)
    {
        // Fields are set in the given order, so a later entry with the same name overrides an
        // earlier one.
        foreach (var (field, value) in fields) EngineHost.SetField(target, field, value);
        return target;
    }

    static T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
    {
        // Assets are created in memory and named, with no file behind them.
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return Set(asset, fields);
    }

    /// <summary>Gives the object a scale and a placeholder mesh, and keeps it apart as a prefab.</summary>
    static T Prefab<T>(T component, Vector3 scale) where T : Component
    {
        // Scale is set before the prefab is made, so the template carries it.
        component.transform.localScale = scale;
        Shape(component.gameObject, MeshOf(component.name + "Mesh", Plain));
        return EngineHost.MakePrefab(component);
    }

    static Transform Node(string name, Transform parent, Vector3 localPosition)
    {
        Transform node = new GameObject(name).transform;
        if (parent != null) node.SetParent(parent, false);
        node.localPosition = localPosition;
        return node;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Ui<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Button button = Ui<Button>(name, parent);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static ParticleSystem Particles(string name, Transform parent, float duration)
    {
        ParticleSystem particles = Make<ParticleSystem>(name, parent);
        // main returns a struct, so it is copied to a local first; assigning through
        // particles.main directly does not compile, and writes to the module apply to the system.
        ParticleSystem.MainModule main = particles.main;
        main.duration = duration;
        return particles;
    }

    static Material MakeMaterial(string name, string shader) => new Material(Shader.Find(shader)) { name = name };

    static void Shape(GameObject go, Mesh mesh)
    {
        // Add reuses an existing MeshFilter, so a mesh can be set on objects that already have
        // one.
        Add<MeshFilter>(go).sharedMesh = mesh;
        Add<MeshRenderer>(go);
    }

    /// <summary>A small mesh with four vertices of each given colour.</summary>
    static Mesh MeshOf(string name, params Color32[] colours)
    {
        var vertices = new List<Vector3>();
        var colors = new List<Color32>();
        for (int i = 0; i < colours.Length; i++)
        {
            for (int k = 0; k < 4; k++)
            {
                // For k = 0 to 3 the corners are (-0.25,-0.25), (0.25,-0.25), (-0.25,0.25) and
                // (0.25,0.25) in x and z. Colour i's four vertices sit at y = 0.1 * i, so two
                // colours give eight vertices.
                vertices.Add(new Vector3(k % 2 * 0.5f - 0.25f, i * 0.1f, k / 2 * 0.5f - 0.25f));
                colors.Add(colours[i]);
            }
        }
        return new Mesh { name = name, vertices = vertices.ToArray(), colors32 = colors.ToArray() };
    }

    /// <summary>A flat square grid of size x size vertices, step apart, centred on the origin.</summary>
    static Mesh Grid(string name, int size, float step)
    {
        var vertices = new Vector3[size * size];
        var colors = new Color32[vertices.Length];
        // For size 9 and step 1, half is 4, so x and z run from -4 to 4; vertices are stored row
        // by row at z * size + x.
        float half = (size - 1) * step / 2;
        for (int z = 0; z < size; z++)
        {
            for (int x = 0; x < size; x++)
            {
                vertices[z * size + x] = new Vector3(x * step - half, 0, z * step - half);
                colors[z * size + x] = Plain;
            }
        }
        return new Mesh { name = name, vertices = vertices, colors32 = colors };
    }
}

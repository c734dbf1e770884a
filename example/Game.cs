// The game scene: TheGame, ScoreManager and all they reference, the prefabs (zombie and its ragdoll, decoy
// animal, power-up, score popups, effects, splats), spawners and waves, screen bounds and floor, the
// slicer, HUD, menus, level UI and the boss. Meshes, materials, clips and sprites are blank placeholders.
using Ixrito.Language;
using Ixrito.PixelBlood;
using Ixrito.Tools.Motion;
using UnityEngine;
using ZombieSlicerNinjaCraft;
using static Example.Build;
using static UnityEngine.Engine;

namespace Example
{
    /// <summary>
    /// Layer shared by the ScreenBottom trigger and by the roots of the zombie, animal and power-up
    /// prefabs, so the bottom bound and everything launched sit on the same layer.
    /// </summary>
    public static class Game
    {
        public const int SpawnLayer = 23;
        /// <summary>
        /// Layer given only to the Floor object built in Scene.
        /// </summary>
        public const int FloorLayer = 9;

        // The prefabs of the last game scene built (tests may adjust them before they are used).
        public static GameObject ZombiePrefab, ZombieRagdoll, AnimalPrefab, PowerUpPrefab;

        /// <summary>
        /// One row per zombie limb: the bone name used as the object name, the body part it
        /// reports, its local x and y offset in the ragdoll, and its collider width and height.
        /// Zombie builds a sliceable limb from each row in this order, and LevelUi reuses the same
        /// rows at twice the offset for the stats figure, so adding a row changes both. The four
        /// lower arm and leg rows also get golden limbs.
        /// </summary>
        static readonly (string name, Sliceable.BODY_PART part, float x, float y, float w, float h)[] Parts =
        {
            ("Bip001 Head", Sliceable.BODY_PART.HEAD, 0, 1.45f, 0.5f, 0.5f),
            ("Bip001 L UpperArm", Sliceable.BODY_PART.LEFT_UPPER_ARM, -0.55f, 0.85f, 0.25f, 0.5f),
            ("Bip001 L Forearm", Sliceable.BODY_PART.LEFT_LOWER_ARM, -0.55f, 0.3f, 0.25f, 0.5f),
            ("Bip001 R UpperArm", Sliceable.BODY_PART.RIGHT_UPPER_ARM, 0.55f, 0.85f, 0.25f, 0.5f),
            ("Bip001 R Forearm", Sliceable.BODY_PART.RIGHT_LOWER_ARM, 0.55f, 0.3f, 0.25f, 0.5f),
            ("Bip001 L Thigh", Sliceable.BODY_PART.LEFT_UPPER_LEG, -0.2f, -0.35f, 0.3f, 0.55f),
            ("Bip001 L Calf", Sliceable.BODY_PART.LEFT_LOWER_LEG, -0.2f, -0.95f, 0.3f, 0.55f),
            ("Bip001 R Thigh", Sliceable.BODY_PART.RIGHT_UPPER_LEG, 0.2f, -0.35f, 0.3f, 0.55f),
            ("Bip001 R Calf", Sliceable.BODY_PART.RIGHT_LOWER_LEG, 0.2f, -0.95f, 0.3f, 0.55f),
            ("Bip001 Spine", Sliceable.BODY_PART.TORSO, 0, 0.75f, 0.6f, 0.65f),
            ("Bip001 Pelvis", Sliceable.BODY_PART.PELVIS, 0, 0.2f, 0.6f, 0.3f),
        };

        /// <summary>
        /// Ten digit meshes, index i named i.ToString(), shared by every MeshNumber that Number
        /// builds. Scene fills this before the first Number call, and Host.Digits reads the names
        /// back to print numbers.
        /// </summary>
        static Mesh[] _digits;
        static Material _material;

        /// <summary>
        /// Builds a w by h rectangle in the XY plane with its lower-left corner at the local
        /// origin, not its centre, and every normal along negative Z. For example, Quad("7", 0.35f,
        /// 0.5f) spans x 0 to 0.35 and y 0 to 0.5.
        /// </summary>
        static Mesh Quad(string name, float w, float h)
        {
            return new Mesh
            {
                name = name,
                vertices = new[] { new Vector3(0, 0, 0), new Vector3(w, 0, 0), new Vector3(0, h, 0), new Vector3(w, h, 0) },
                normals = new[] { new Vector3(0, 0, -1), new Vector3(0, 0, -1), new Vector3(0, 0, -1), new Vector3(0, 0, -1) },
            };
        }

        /// <summary>
        /// Reads _digits and _material, so it must run after Scene has set them, or the number gets
        /// null meshes and material; digits are spaced 0.05 apart and MaxDigits comes from the
        /// digits argument.
        /// </summary>
        static MeshNumber Number(string name, Transform parent, float x, float y, int digits)
        {
            MeshNumber number = Obj(name, parent, x, y).AddComponent<MeshNumber>();
            number.Numbers = _digits;
            number.MaxDigits = digits;
            number.Spacing = 0.05f;
            number.Material = _material;
            return number;
        }

        /// <summary>
        /// Makes a text label at the origin with no parent, gives it a SelfDestruct lasting life
        /// seconds (1 by default), and turns that label's object into a prefab.
        /// </summary>
        static GameObject Effect(string name, string text, float life = 1)
        {
            TextMesh label = Label(name, null, 0, 0, text);
            label.gameObject.AddComponent<SelfDestruct>().LifespanInSeconds = life;
            return Prefab(label.gameObject);
        }

        /// <summary>
        /// Adds a FloatTo heading for target at speed 4 with a hold time of 2. goAtStart sets both
        /// GoAtStart and StayAtTarget, so the popups built with true differ from the messages built
        /// with false in both settings.
        /// </summary>
        static FloatTo Floating(GameObject go, Vector3 target, bool goAtStart)
        {
            FloatTo f = go.AddComponent<FloatTo>();
            Set(f, "_floatSpeed", 4f);
            f._target = target;
            f.GoAtStart = goAtStart;
            f.StayAtTarget = goAtStart;
            f.HoldTime = 2;
            return f;
        }

        /// <summary>
        /// Every body made here starts kinematic; drag defaults to 0, and only the zombie root
        /// passes SpawnableRagdoll.Drag instead.
        /// </summary>
        static Rigidbody Body(GameObject go, float drag = 0)
        {
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.drag = drag;
            return body;
        }

        /// <summary>
        /// Builds the game scene in dependency order. Digit meshes and material come first because
        /// Number needs them. The score manager and score popup come before the zombie and boss,
        /// which reference both. TheGame comes last, so every object it is wired to already exists.
        /// </summary>
        public static void Scene()
        {
            // Mesh names "0" to "9" match their index, which is how a shown number can be read
            // back from its meshes.
            _digits = new Mesh[10];
            for (int i = 0; i < 10; i++) _digits[i] = Quad(i.ToString(), 0.35f, 0.5f);
            _material = new Material { name = "Placeholder" };

            Camera cam = MainCamera("Main Camera");
            TextTable();
            SoundManager sounds = Sounds();
            // One sound group is allowed for each sound in the manager.
            sounds.MaxGroups = sounds.Sounds.Length;
            // The background sits at z 3, and its Nudge is the one handed to the slicer as _nudge.
            Nudge worldNudge = Obj("Background", null, 0, 0, 3).AddComponent<Nudge>();

            // score keeping and the HUD
            ScoreManager score = Obj("ScoreManager").AddComponent<ScoreManager>();
            GameObject hud = Obj("HUD");
            score.UIScore = Label("Score", hud.transform, -8, 5, "0");
            // The score label's own transform also serves as ScoreTargetPos.
            score.ScoreTargetPos = score.UIScore.transform;
            GameObject combo = Obj("Combo", hud.transform, -8, 4);
            // The combo display starts hidden; the multiplier number inside it is set to three
            // digits.
            combo.SetActive(false);
            score.ComboHud = combo;
            score.UIMultiplier = Number("Multiplier", combo.transform, 0, 0, 3);
            score.GoldLimbMultiplierTargetPos = combo.transform;
            LifeLostAnimation[] lives = new LifeLostAnimation[3];
            // Lives sit at x 6, 7 and 8, y 5. Each has a MeshRenderer beside its
            // LifeLostAnimation, and lives[0] to lives[2] are wired to _life1 to _life3 in that
            // order.
            for (int i = 0; i < 3; i++)
            {
                GameObject life = Obj("Life" + (i + 1), hud.transform, 6 + i, 5);
                life.AddComponent<MeshRenderer>();
                lives[i] = life.AddComponent<LifeLostAnimation>();
            }
            Set(score, "_life1", lives[0]);
            Set(score, "_life2", lives[1]);
            Set(score, "_life3", lives[2]);
            // Combo fade prefab: a three-digit number with a FloatUp speed of (0, 1, 0) and a
            // SelfDestruct left at its default lifespan.
            GameObject comboFade = Obj("ComboFade");
            Number("ComboFadeNumber", comboFade.transform, 0, 0, 3);
            comboFade.AddComponent<FloatUp>();
            Set(comboFade.GetComponent<FloatUp>(), "_floatSpeed", new Vector3(0, 1, 0));
            comboFade.AddComponent<SelfDestruct>();
            Set(score, "_comboFadePrefab", Prefab(comboFade));

            // A single four-digit popup serves as the score prefab of both the zombie and the
            // boss. It floats toward the world origin and stays there, and its SelfDestruct lasts
            // 1.5 seconds with IgnoreTimeScale set.
            MeshNumber popup = Number("ScorePopup", null, 0, 0, 4);
            Floating(popup.gameObject, Vector3.zero, true);
            popup.gameObject.AddComponent<SelfDestruct>().LifespanInSeconds = 1.5f;
            popup.gameObject.GetComponent<SelfDestruct>().IgnoreTimeScale = true;
            Prefab(popup.gameObject);

            // result screen and menus
            GameObject retry = Obj("RetryMenu");
            ResultScreen result = retry.AddComponent<ResultScreen>();
            // fields and names are parallel arrays. Entry i creates a label named names[i] at y 4
            // - 0.7i and wires it to result field fields[i], so the eight rows run from y 4 down
            // to -0.9. Keep both arrays the same length and in the same order.
            string[] fields = { "_score", "_zombiesKilled", "_limbsCut", "_perfect", "_highestCombo", "_headsFirst", "_goldBones", "_highScore" };
            string[] names = { "ResultScore", "ResultZombies", "ResultLimbs", "ResultPerfects", "ResultBestCombo", "ResultHeads", "ResultGoldBones", "ResultHighScore" };
            for (int i = 0; i < fields.Length; i++) Set(result, fields[i], Label(names[i], retry.transform, 0, 4 - i * 0.7f, ""));
            Set(score, "_resultScreen", result);
            // Retry and quit buttons sit side by side at x -3 and 3, and the whole retry menu
            // starts inactive.
            PDTouch retryButton = Button("Retry", retry.transform, -3, -2.5f, Texts.TEXTS.RESTART);
            PDTouch retryQuit = Button("Quit", retry.transform, 3, -2.5f, Texts.TEXTS.MAIN_MENU);
            retry.SetActive(false);

            GameObject pause = Obj("PauseMenu");
            PDTouch resume = Button("Resume", pause.transform, 0, 2, Texts.TEXTS.RESUME);
            PDTouch restart = Button("Restart", pause.transform, 0, 1, Texts.TEXTS.RESTART);
            PDTouch mainMenu = Button("MainMenu", pause.transform, 0, 0, Texts.TEXTS.MAIN_MENU);
            // The sound and music buttons each get a Toggle as a child. TheGame receives the
            // button and the toggle as separate fields.
            PDTouch soundButton = Button("SoundButton", pause.transform, -3, -1.5f, label: "SOUND");
            Toggle sound = MakeToggle(soundButton.transform, "SoundToggle");
            PDTouch musicButton = Button("MusicButton", pause.transform, 0, -1.5f, label: "MUSIC");
            Toggle music = MakeToggle(musicButton.transform, "MusicToggle");
            PDTouch leaderboard = Button("LeaderboardButton", pause.transform, 3, -1.5f, Texts.TEXTS.SIGN_IN);
            pause.SetActive(false);
            // The pause button is a child of the HUD at (9, 5), so it shows and hides with the HUD
            // object.
            PDTouch pauseButton = Button("Pause", hud.transform, 9, 5, label: "II");

            // The game over text starts hidden.
            TextMesh gameOver = Label("GameOver", null, 0, 1, "GAME OVER");
            gameOver.gameObject.SetActive(false);

            // the slicer
            GameObject blade = Obj("SpinningBlade", null, 0, 0, -5);
            // The spinning blade starts inactive at z -5.
            blade.AddComponent<MeshRenderer>();
            blade.SetActive(false);
            GameObject slash = Obj("SlashEffect");
            slash.AddComponent<MeshRenderer>();
            SlashEffectManager slashEffect = slash.AddComponent<SlashEffectManager>();
            // The slash particles sit on a child of the slash effect object.
            Set(slashEffect, "_slashParticles", Obj("SlashParticles", slash.transform).AddComponent<ParticleSystem>());
            GameObject slicerObject = Obj("Slicer");
            LineRenderer line = slicerObject.AddComponent<LineRenderer>();
            SliceController slicer = slicerObject.AddComponent<SliceController>();
            slicer.MouseInput = true;
            // Both far slice depths are 12.
            slicer.FarSliceZ = slicer.FarSliceTopZ = 12;
            slicer.Radius = 0.05f;
            // The one main camera serves as both the slicing camera and the blade camera.
            Set(slicer, "_camera", cam);
            Set(slicer, "_bladeCamera", cam);
            Set(slicer, "_lineRenderer", line);
            Set(slicer, "_spinningBlade", blade);
            Set(slicer, "_slashEffect", slashEffect);
            Set(slicer, "_nudge", worldNudge);

            // blood
            GameObject splat = Obj("Splat");
            // Splat prefab: a kinematic body, a box collider and a disabled sprite renderer on a
            // child. It becomes the prefab of the only splat pool.
            Body(splat);
            Box(splat, 0.3f, 0.3f, 2);
            splat.AddComponent<Splat>();
            Obj("SplatSprite", splat.transform).AddComponent<SpriteRenderer>().enabled = false;
            SplatPool pool = Obj("SplatPool").AddComponent<SplatPool>();
            Set(pool, "_splatterPrefab", Prefab(splat));
            pool.OffsetZ = 0;
            SplatterManager splatter = Obj("SplatterManager").AddComponent<SplatterManager>();
            Set(splatter, "_camera", cam);
            Set(splatter, "_splats", new[] { pool });
            // The blood tile sits at z 1.2, and its quad is scaled 20 by 20 in x and y. The
            // OnBloodCollision on that quad is what the blitter is given as _collision.
            GameObject tile = Obj("BloodTile", null, 0, 0, 1.2f);
            GameObject quad = Obj("BloodTileQuad", tile.transform);
            quad.transform.localScale = new Vector3(20, 20, 1);
            Box(quad, 1, 1, 1.2f);
            OnBloodCollision hits = quad.AddComponent<OnBloodCollision>();
            BloodBlitter blitter = tile.AddComponent<BloodBlitter>();
            Set(blitter, "_renderer", quad.AddComponent<MeshRenderer>());
            Set(blitter, "_mat", new Material { name = "BloodSplat" });
            Set(blitter, "_darkenMaterial", new Material { name = "BloodDarken" });
            Set(blitter, "_clearTexture", new Texture { name = "Clear" });
            Set(blitter, "_collision", hits);
            // The same single blitter goes to both the blitter manager and the splatter manager.
            Set(Obj("BloodBlitterManager").AddComponent<BloodBlitterManager>(), "_blitters", new[] { blitter });
            Set(splatter, "_bloodBlitter", new[] { blitter });

            // screen bounds and floor
            GameObject bottom = Obj("ScreenBottom", null, 0, -9.5f);
            // The bottom bound is a trigger on SpawnLayer with ExitFirst set. It is centred at y
            // -9.5, below the spawners at y -7.5, and reports to the score manager.
            bottom.layer = SpawnLayer;
            Box(bottom, 40, 7, 10).isTrigger = true;
            ScreenBoundTrigger bound = bottom.AddComponent<ScreenBoundTrigger>();
            bound.ExitFirst = true;
            Set(bound, "_scoreManager", score);
            // The floor at y -16 is a non-trigger box on FloorLayer.
            GameObject floor = Obj("Floor", null, 0, -16);
            floor.layer = FloorLayer;
            Box(floor, 60, 2, 20);

            // prefabs of what is launched
            ZombiePrefab = Zombie(score, popup);
            // The animal and power-up prefabs take nothing from the scene, unlike the zombie
            // prefab built just before from the score manager and popup.
            AnimalPrefab = Animal();
            PowerUpPrefab = PowerUp();

            // This makes two zombie spawners with a pool size of 5 each, plus one animal spawner
            // and one power-up spawner with 2 each; Spawners decides placement.
            SpawnerManager zombies = Spawners("ZombieSpawners", ZombiePrefab, 2, 5);
            SpawnerManager animals = Spawners("AnimalSpawners", AnimalPrefab, 1, 2);
            SpawnerManager powerUps = Spawners("PowerUpSpawners", PowerUpPrefab, 1, 2);
            // Power-ups get their own spawner manager and an automatic schedule: the first launch
            // comes after 20 seconds, then one every 20 to 30 seconds. The same SpawnSettings is
            // later handed to TheGame as _powerUpSpawner.
            Set(score, "_powerUps", powerUps);
            SpawnSettings powerUpSettings = Obj("PowerUpSettings").AddComponent<SpawnSettings>();
            powerUpSettings.Spawner = powerUps;
            powerUpSettings.Automatic = true;
            powerUpSettings.StartDelay = 20;
            powerUpSettings.MinInterval = 20;
            powerUpSettings.MaxInterval = 30;
            powerUpSettings.MinAmount = powerUpSettings.MaxAmount = 1;

            // Each spawn tuple is (spawner, start delay, min interval, max interval, min amount,
            // max amount). Classic mode runs a 20 second wave, then a 30 second wave, then a
            // looping wave of duration 0. In that last wave, zombies start at once and come 1 to 3
            // at a time every 1 to 2 seconds, and animals come every 6 to 10 seconds after a 3
            // second delay.
            WaveManager classic = Waves("ClassicWaves", zombies, animals, powerUps,
                (20, false, new[] { (zombies, 1f, 2f, 3f, 1, 1), (animals, 8f, 10f, 15f, 1, 1) }),
                (30, false, new[] { (zombies, 0f, 1.5f, 2.5f, 1, 2), (animals, 5f, 8f, 12f, 1, 1) }),
                (0, true, new[] { (zombies, 0f, 1f, 2f, 1, 3), (animals, 3f, 6f, 10f, 1, 1) }));
            // Zen mode passes null as its decoy spawner and has a single looping zombie wave.
            WaveManager zen = Waves("ZenWaves", zombies, null, powerUps,
                (0, true, new[] { (zombies, 1f, 2f, 3f, 1, 2) }));

            // count down
            GameObject[] digits = new GameObject[3];
            // digits[0] is Digit3, digits[1] Digit2 and digits[2] Digit1, so the array is in
            // countdown order. Each sits at z -1 with a label showing its number.
            for (int i = 0; i < 3; i++)
            {
                GameObject digit = Obj("Digit" + (3 - i), null, 0, 0, -1);
                Label("CountDown" + (3 - i), digit.transform, 0, 0, (3 - i).ToString());
                digit.AddComponent<CountDownDigit>().Speed = 8;
                digits[i] = digit;
            }
            CountDown countDown = Obj("CountDown").AddComponent<CountDown>();
            Set(countDown, "_objects", digits);

            // messages and timers
            GameObject bones = Translated("DontCutTheBones", null, 0, 8, Texts.TEXTS.DONT_CUT_THE_BONES).gameObject;
            // The bones message above and these two all start at y 8. TheGame receives each one
            // wrapped in a FloatTo toward (0, 2, 0) with GoAtStart and StayAtTarget off.
            GameObject slowMo = Label("SlowMoMessage", null, 0, 8, "SLOW MOTION!").gameObject;
            GameObject sawBlade = Label("BladeMessage", null, 0, 8, "SAW BLADE!").gameObject;
            // The slow motion and blade timers sit in the HUD at x -2 and 2 and start hidden.
            TextMesh slowMoTimer = Label("SlowMoTimer", hud.transform, -2, 5, "");
            slowMoTimer.gameObject.SetActive(false);
            TextMesh bladeTimer = Label("BladeTimer", hud.transform, 2, 5, "");
            bladeTimer.gameObject.SetActive(false);

            // Looping music on a 120 second clip.
            AudioSource musicSource = Obj("Music").AddComponent<AudioSource>();
            musicSource.clip = new AudioClip { name = "Music", length = 120 };
            musicSource.loop = true;

            Obj("Leaderboards").AddComponent<Leaderboards>();

            // levels mode
            LevelUi(out GameUIManager ui, out SliceStatsZombie statsZombie);
            // The boss gets the same score manager and popup as the zombie prefab.
            Boss boss = Boss(score, popup);

            TheGame game = Obj("TheGame").AddComponent<TheGame>();
            // Every TheGame field is filled from here on. The three floating messages get their
            // FloatTo here rather than when their labels were made.
            Set(game, "_dontCutTheBones", Floating(bones, new Vector3(0, 2, 0), false));
            Set(game, "_slicers", new[] { slicer });
            Set(game, "_countDown", countDown);
            Set(game, "_musicSource", musicSource);
            game._hud = hud;
            Set(game, "_classicModeWaves", classic);
            Set(game, "_zenModeWaves", zen);
            Set(game, "_scoreManager", score);
            Set(game, "_gameOverMessage", gameOver.gameObject);
            Set(game, "_statsZombie", statsZombie);
            Set(game, "_uiManager", ui);
            Set(game, "_pauseButton", pauseButton);
            Set(game, "_retryMenu", retry);
            Set(game, "_retryButton", retryButton);
            Set(game, "_retryQuitButton", retryQuit);
            Set(game, "_pauseMenu", pause);
            Set(game, "_resumeButton", resume);
            Set(game, "_restartButton", restart);
            Set(game, "_mainMenuButton", mainMenu);
            // _soundToggle and _musicToggle take the buttons, while _sound and _music take the
            // Toggle components under them.
            Set(game, "_soundToggle", soundButton);
            Set(game, "_sound", sound);
            Set(game, "_musicToggle", musicButton);
            Set(game, "_music", music);
            Set(game, "_leaderboard", leaderboard);
            // The zen timer label is created inline in the HUD at (0, 5).
            Set(game, "_timerText", Label("ZenTimer", hud.transform, 0, 5, ""));
            Set(game, "_powerUpSpawner", powerUpSettings);
            Set(game, "_boss", boss);
            Set(game, "_slowMoMessage", Floating(slowMo, new Vector3(0, 2, 0), false));
            Set(game, "_slowMoTimer", slowMoTimer);
            Set(game, "_bladeMessage", Floating(sawBlade, new Vector3(0, 2, 0), false));
            Set(game, "_bladeTimer", bladeTimer);
        }

        /// <summary>
        /// Builds count launch spawners under one manager. The manager's random int cache picks a
        /// spawner index from 0 to count - 1, caching 10 values when there are several spawners and
        /// 1 when there is one. A single float cache of pushes between 12.5 and 15 is shared by
        /// every spawner.
        /// </summary>
        static SpawnerManager Spawners(string name, GameObject prefab, int count, int poolSize)
        {
            GameObject managerObject = Obj(name);
            RandomRangeCacheInt random = managerObject.AddComponent<RandomRangeCacheInt>();
            random.Amount = count > 1 ? 10 : 1;
            random.MaxValue = count - 1;
            RandomRangeCacheFloat push = managerObject.AddComponent<RandomRangeCacheFloat>();
            push.Amount = 10;
            push.MinValue = 12.5f;
            push.MaxValue = 15;
            for (int i = 0; i < count; i++)
            {
                // A lone spawner sits at the centre. Otherwise the first goes to x -3 and every
                // later one to x 3, all at y -7.5. The sideways push is set toward the middle: 0.3
                // to 1.2 for the left spawner, -0.3 to -1.2 for the right, and -0.5 to 0.5 at the
                // centre.
                float side = count == 1 ? 0 : (i == 0 ? -1 : 1);
                LaunchSpawner spawner = Obj(name + i, managerObject.transform, side * 3, -7.5f).AddComponent<LaunchSpawner>();
                spawner._prefab = prefab;
                spawner._maxObjects = poolSize;
                spawner.MinPushX = side == 0 ? -0.5f : -side * 0.3f;
                spawner.MaxPushX = side == 0 ? 0.5f : -side * 1.2f;
                spawner.MyRandom = push;
                // The spawn range runs from -1.5 to 1.5 on x for every spawner.
                Set(spawner, "_spawnRangeMin", new Vector3(-1.5f, 0, 0));
                Set(spawner, "_spawnRangeMax", new Vector3(1.5f, 0, 0));
            }
            // The manager component is added only after all its spawners are children of
            // managerObject.
            SpawnerManager manager = managerObject.AddComponent<SpawnerManager>();
            Set(manager, "_random", random);
            return manager;
        }

        /// <summary>
        /// Builds one child Wave per tuple, named name + "Wave" + (w + 1), each with a one-second
        /// delay after it. Under each wave goes one "Spawn" child with SpawnSettings per settings
        /// entry. decoys may be null, as zen mode passes it.
        /// </summary>
        static WaveManager Waves(string name, SpawnerManager targets, SpawnerManager decoys, SpawnerManager powerUps,
            params (float duration, bool loop, (SpawnerManager spawner, float delay, float min, float max, int minAmount, int maxAmount)[] settings)[] waves)
        {
            GameObject managerObject = Obj(name);
            for (int w = 0; w < waves.Length; w++)
            {
                Wave wave = Obj(name + "Wave" + (w + 1), managerObject.transform).AddComponent<Wave>();
                wave.Duration = waves[w].duration;
                wave.Loop = waves[w].loop;
                wave.DelayAfterWave = 1;
                foreach (var s in waves[w].settings)
                {
                    SpawnSettings settings = Obj("Spawn", wave.transform).AddComponent<SpawnSettings>();
                    settings.Spawner = s.spawner;
                    settings.StartDelay = s.delay;
                    settings.MinInterval = s.min;
                    settings.MaxInterval = s.max;
                    settings.MinAmount = s.minAmount;
                    settings.MaxAmount = s.maxAmount;
                }
            }
            WaveManager manager = managerObject.AddComponent<WaveManager>();
            Set(manager, "_targetSpawner", targets);
            Set(manager, "_decoySpawner", decoys);
            Set(manager, "_powerUpSpawner", powerUps);
            return manager;
        }

        static GameObject Zombie(ScoreManager score, MeshNumber popup)
        {
            // Builds the ragdoll first and stores it in ZombieRagdoll, because the launched root
            // below references that prefab. flesh and bone are single meshes shared by every limb.
            Mesh flesh = Quad("Flesh", 1, 1), bone = Quad("Bone", 1, 1);
            GameObject ragdoll = Obj("ZombieRagdoll");
            FiletZombie filet = ragdoll.AddComponent<FiletZombie>();
            GoldenLimbs golden = ragdoll.AddComponent<GoldenLimbs>();
            // Golden limb hits show a floating "x2" effect, and misses show a "MISS" effect.
            Set(golden, "_hitPrefab", GoldHit());
            Set(golden, "_missPrefab", Effect("GoldMiss", "MISS"));
            MeshModifier[] limbs = new MeshModifier[Parts.Length];
            for (int i = 0; i < Parts.Length; i++)
            {
                // Each limb gets a box collider, a kinematic body and a skinned renderer showing
                // flesh. It also gets a Sliceable reporting its body part and a SlicedPart with
                // two hidden renderers: Top at index 0, Bottom at index 1.
                var p = Parts[i];
                GameObject part = Obj(p.name, ragdoll.transform, p.x, p.y);
                Box(part, p.w, p.h, 0.3f);
                Body(part);
                SkinnedMeshRenderer skin = part.AddComponent<SkinnedMeshRenderer>();
                skin.sharedMesh = flesh;
                Sliceable sliceable = part.AddComponent<Sliceable>();
                sliceable.BodyPart = p.part;
                SlicedPart sliced = part.AddComponent<SlicedPart>();
                for (int h = 0; h < 2; h++)
                {
                    Renderer half = Obj(p.name + (h == 0 ? " Top" : " Bottom"), part.transform).AddComponent<MeshRenderer>();
                    half.enabled = false;
                    sliced.SetRenderer(half, h);
                }
                // The modifier's mesh list is flesh at index 0 and bone at index 1. limbs keeps
                // Parts order and is handed to FiletZombie.
                limbs[i] = part.AddComponent<MeshModifier>();
                Set(limbs[i], "_sliceAble", sliceable);
                Set(limbs[i], "_renderer", skin);
                Set(limbs[i], "_meshes", new[] { flesh, bone });
                // Only the four lower arm and leg parts get a golden limb, with three hidden
                // pieces at local x -0.8, 0 and 0.8, scaled to 0.25.
                if (p.part == Sliceable.BODY_PART.LEFT_LOWER_ARM || p.part == Sliceable.BODY_PART.RIGHT_LOWER_ARM
                    || p.part == Sliceable.BODY_PART.LEFT_LOWER_LEG || p.part == Sliceable.BODY_PART.RIGHT_LOWER_LEG)
                {
                    GameObject limb = Obj("GoldenLimb", part.transform);
                    limb.AddComponent<GoldenLimb>();
                    for (int g = 0; g < 3; g++)
                    {
                        GameObject piece = Obj("GoldPiece", limb.transform, (g - 1) * 0.8f, 0);
                        piece.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        piece.AddComponent<MeshRenderer>().enabled = false;
                    }
                }
            }
            Set(filet, "_limbs", limbs);
            ZombieRagdoll = Prefab(ragdoll);

            // The launched zombie is on SpawnLayer, with a trigger box that starts disabled,
            // SpawnableRagdoll.Drag as its drag and a max torque of zero.
            GameObject root = Obj("Zombie");
            root.layer = SpawnLayer;
            Body(root, SpawnableRagdoll.Drag);
            BoxCollider box = Box(root, 1.4f, 3, 0.6f);
            box.isTrigger = true;
            box.enabled = false;
            SpawnZombie zombie = root.AddComponent<SpawnZombie>();
            Set(zombie, "_ragdollPrefab", ZombieRagdoll);
            Set(zombie, "_scorePrefab", popup);
            Set(zombie, "_perfectPrefab", Effect("Perfect", "PERFECT!"));
            Set(zombie, "_headShotPrefab", Effect("HeadShot", "HEAD SHOT!"));
            Set(zombie, "_boneSplatPrefab", Effect("BoneSplat", "CRACK!"));
            Set(zombie, "_maxTorque", 0f);
            return Prefab(root);
        }

        static GameObject GoldHit()
        {
            // An "x2" effect that also floats to the world origin and stays there until its
            // one-second lifespan ends.
            GameObject hit = Effect("GoldHit", "x2");
            Floating(hit, Vector3.zero, true);
            return hit;
        }

        static GameObject Animal()
        {
            GameObject ragdoll = Obj("AnimalRagdoll");
            FluffyAnimal fluffy = ragdoll.AddComponent<FluffyAnimal>();
            // renderers, names and place are parallel arrays. Entry i makes a part named names[i]
            // at (place[i, 0], place[i, 1]), and its skinned renderer goes into the FluffyAnimal
            // field renderers[i]. All three must keep the same length and order.
            string[] renderers = { "_head", "_torso", "_leftArm", "_rightArm", "_leftFoot", "_rightFoot" };
            string[] names = { "Bip001 Head", "Bip001 Fluffy Spine", "Bip001 Fluffy L Arm", "Bip001 Fluffy R Arm", "Bip001 Fluffy L Foot", "Bip001 Fluffy R Foot" };
            float[,] place = { { 0, 0.8f }, { 0, 0.2f }, { -0.45f, 0.3f }, { 0.45f, 0.3f }, { -0.2f, -0.35f }, { 0.2f, -0.35f } };
            for (int i = 0; i < names.Length; i++)
            {
                GameObject part = Obj(names[i], ragdoll.transform, place[i, 0], place[i, 1]);
                Box(part, 0.4f, 0.4f, 0.3f);
                Body(part);
                Set(fluffy, renderers[i], part.AddComponent<SkinnedMeshRenderer>());
                part.AddComponent<FluffySlicable>();
            }
            // Replaces _bodies with a new one-element array of the same element type as the array
            // already there. Get must return a non-null array, since its runtime type is read.
            Set(fluffy, "_bodies", System.Array.CreateInstance(Get<System.Array>(fluffy, "_bodies").GetType().GetElementType(), 1));

            // Built like the zombie root, but with zero drag and with the ragdoll prefab made
            // inline.
            GameObject root = Obj("Animal");
            root.layer = SpawnLayer;
            Body(root, 0);
            BoxCollider box = Box(root, 1.2f, 1.6f, 0.6f);
            box.isTrigger = true;
            box.enabled = false;
            SpawnFluffyAnimal animal = root.AddComponent<SpawnFluffyAnimal>();
            Set(animal, "_ragdollPrefab", Prefab(ragdoll));
            Set(animal, "_hitPrefab", Effect("AnimalHit", "NOT THE ANIMALS!"));
            Set(animal, "_maxTorque", 0f);
            return Prefab(root);
        }

        static GameObject PowerUp()
        {
            GameObject root = Obj("PowerUp");
            root.layer = SpawnLayer;
            MeshFilter filter = root.AddComponent<MeshFilter>();
            root.AddComponent<MeshRenderer>();
            BoxCollider box = Box(root, 0.8f, 0.8f, 0.5f);
            box.enabled = false;
            SpawnablePowerUp powerUp = root.AddComponent<SpawnablePowerUp>();
            // The two meshes are SawBlade at index 0 and Hourglass at index 1. The push of 12.5 to
            // 15 matches the range of the spawners' push cache, and the kinematic body is created
            // inside the Set call.
            Set(powerUp, "_meshes", new[] { Quad("SawBlade", 1, 1), Quad("Hourglass", 1, 1) });
            Set(powerUp, "_meshFilter", filter);
            Set(powerUp, "_body", Body(root));
            Set(powerUp, "_collider", box);
            Set(powerUp, "_hitPrefab", Effect("PowerUpHit", "POWER UP!"));
            Set(powerUp, "_minPush", 12.5f);
            Set(powerUp, "_maxPush", 15f);
            return Prefab(root);
        }

        static void LevelUi(out GameUIManager ui, out SliceStatsZombie statsZombie)
        {
            // The stats figure, intro text, level complete message and boss health bar all start
            // inactive; a GameUIManager created at the end references them.
            GameObject zombie = Obj("StatsZombie");
            statsZombie = zombie.AddComponent<SliceStatsZombie>();
            Renderer[] renderers = new Renderer[Parts.Length];
            TextMesh[] texts = new TextMesh[Parts.Length];
            for (int i = 0; i < Parts.Length; i++)
            {
                // Parts are laid out at twice their ragdoll offsets, so the head lands at (0,
                // 2.9). Names come from the body part enum, e.g. StatsHEAD, and each part gets a
                // count label as a child.
                string name = "Stats" + Parts[i].part;
                renderers[i] = Obj(name, zombie.transform, Parts[i].x * 2, Parts[i].y * 2).AddComponent<SkinnedMeshRenderer>();
                texts[i] = Label(name + "Count", renderers[i].transform, 0, 0, "");
            }
            Set(statsZombie, "_renderers", renderers);
            Set(statsZombie, "_slicerText", texts);
            Set(statsZombie, "_originalMaterial", new Material { name = "Zombie" });
            Set(statsZombie, "_blackMaterial", new Material { name = "Black" });
            // Four more renderers, for the hands and feet, are named "Stats" + field name, e.g.
            // Stats_leftHand.
            string[] ends = { "_leftHand", "_rightHand", "_leftFoot", "_rightFoot" };
            foreach (string end in ends) Set(statsZombie, end, Obj("Stats" + end, zombie.transform).AddComponent<MeshRenderer>());
            Mover mover = zombie.AddComponent<Mover>();
            // The mover's targets are StatsCentre at the origin and StatsHud at (8, 1).
            Set(mover, "_targets", new[] { Obj("StatsCentre").transform, Obj("StatsHud", null, 8, 1).transform });
            Set(statsZombie, "_mover", mover);
            zombie.SetActive(false);

            GameObject intro = Translated("LevelsIntro", null, 0, 4, Texts.TEXTS.LEVELS_INTRO).gameObject;
            intro.SetActive(false);
            LevelsIntroAnimator animator = Obj("LevelsIntroAnimator").AddComponent<LevelsIntroAnimator>();
            Set(animator, "_statsZombie", statsZombie);
            Set(animator, "_introText", intro);

            GameObject complete = Translated("LevelComplete", null, 0, 1, Texts.TEXTS.LEVEL_COMPLETE).gameObject;
            complete.SetActive(false);
            GameObject bar = Obj("BossHealthBar", null, 0, 4.5f);
            BossHealthBarUI health = bar.AddComponent<BossHealthBarUI>();
            Set(health, "_bar", Obj("BossHealthBarFill", bar.transform).transform);
            bar.SetActive(false);

            ui = Obj("GameUIManager").AddComponent<GameUIManager>();
            Set(ui, "_levelsIntro", animator);
            Set(ui, "_levelComplete", complete);
            Set(ui, "_levelNumber", Label("LevelNumber", null, 0, 5.2f, ""));
            // The shadow label sits 0.05 right of and 0.05 below the level number.
            Set(ui, "_levelNumberShadow", Label("LevelNumberShadow", null, 0.05f, 5.15f, ""));
            Set(ui, "_bossHealthBar", health);
        }

        static Boss Boss(ScoreManager score, MeshNumber popup)
        {
            // The boss stands at (0, 0.5) with health and max health 20. Its intro clip is 2
            // seconds long and fires HandlerIntroDone at 2 seconds, its very end. The animator, AI
            // and skins start disabled, and the boss object starts inactive.
            GameObject bossObject = Obj("Boss", null, 0, 0.5f);
            Boss boss = bossObject.AddComponent<Boss>();
            boss.Health = boss.MaxHealth = 20;
            Animator animator = bossObject.AddComponent<Animator>();
            animator.clip = new AnimationClip { name = "BossIntro", length = 2 };
            animator.clip.Events.Add((2, "HandlerIntroDone"));
            animator.enabled = false;
            GameObject body = Obj("BossBody", bossObject.transform);
            BossAI ai = body.AddComponent<BossAI>();
            Set(ai, "_transform", body.transform);
            ai.enabled = false;
            Transform head = Obj("BossHead", body.transform, 0, 1.5f).transform;
            // Three hidden skins and three hit particle systems sit on the body container, while
            // the death particles sit on the boss root.
            Renderer[] skins = new Renderer[3];
            for (int i = 0; i < skins.Length; i++)
            {
                skins[i] = Obj("BossSkin" + i, body.transform).AddComponent<SkinnedMeshRenderer>();
                skins[i].enabled = false;
            }
            GameObject hitBox = Obj("BossHitBox", body.transform);
            BossSliceable sliceable = hitBox.AddComponent<BossSliceable>();
            Set(sliceable, "_collider", Box(hitBox, 2, 3, 0.4f));
            ParticleSystem[] hit = new ParticleSystem[3];
            for (int i = 0; i < hit.Length; i++) hit[i] = Obj("BossHit" + i, body.transform).AddComponent<ParticleSystem>();

            Set(boss, "_bossAI", ai);
            Set(boss, "_sliceable", sliceable);
            Set(boss, "_animator", animator);
            Set(boss, "_container", body);
            Set(boss, "_deadParticles", Obj("BossDeath", bossObject.transform).AddComponent<ParticleSystem>());
            Set(boss, "_hitParticles", hit);
            Set(boss, "_scoreManager", score);
            Set(boss, "_head", head);
            // The boss has its own Nudge, separate from the background Nudge the slicer uses.
            Set(boss, "_nudge", bossObject.AddComponent<Nudge>());
            Set(boss, "_renderers", skins);
            Set(boss, "_hitMaterial", new Material { name = "BossHit" });
            Set(boss, "_originalMaterial", new Material { name = "Boss" });
            Set(boss, "_scorePrefab", popup);
            bossObject.SetActive(false);
            return boss;
        }
    }
}

// The host's scenes: what each scene that the game loads by name holds, built the way the scene
// would hold it: the managers with the fields an inspector would set, the prefabs, and the board
// of 8 x 10 grids made by the game's own GridSpawner. Unset object fields are filled by Build.AutoFill.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class Scenes
    {
        public const int ChallengeLevels = 190;
        /// <summary>The level (0-based) whose map 71 sets the gems of the swap tutorial.</summary>
        public const int SwapTutorialLevel = 70;

        public static void Register(Options o)
        {
            Engine.RegisterScene("LoaderScene", () => AutoFill(Obj<LoaderScene>("LoaderScene").gameObject));
            Engine.RegisterScene("GameScene", () => GameScene(o));
            Engine.RegisterScene("LoadingScene", () => AutoFill(Obj<LoadingSceneController>("LoadingScene").gameObject));
            Engine.RegisterScene("HomeScene", HomeScene);
        }

        /// <summary>
        /// Pack 0 "Challenge": level i plays the map named i + 1 as AutoFillDatabase names it, and
        /// the levels that have no map of their own share maps 1 to 10; after its last level the next
        /// level is pack 1 "Rush" (the only other pack; Rush, one level with no next, links nowhere).
        /// </summary>
        public static List<LevelPackData> LevelDatabase(int levels = ChallengeLevels)
        {
            LevelPackData challenge = new LevelPackData { packName = "Challenge", levelLimit = levels, levelList = new List<LevelData>(), backToLevelSelect = true, LinkedPackID = 1 };
            for (int i = 0; i < levels; i++)
            {
                string map = (i + 1).ToString();
                if (!System.IO.File.Exists(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Maps", map + ".txt")))
                {
                    map = (i % 10 + 1).ToString();
                }
                challenge.levelList.Add(new LevelData { levelName = "challenge_" + (i + 1), customData = map, tutorialID = i == SwapTutorialLevel ? 1 : i == 4 ? 3 : 0 });
            }
            LevelPackData rush = new LevelPackData { packName = "Rush", levelLimit = 1, levelList = new List<LevelData> { new LevelData { levelName = "rush_1", customData = "rush_1" } } };
            return new List<LevelPackData> { challenge, rush };
        }

        static GameObject Sprite(string name, Transform parent = null)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<tk2dSprite>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        static void Managers(GameObject root)
        {
            Obj<SocialManager>("SocialManager", root.transform);
            Obj<PromotionManager>("PromotionManager", root.transform);
            Obj<AdsManager>("AdsManager", root.transform);
            Obj<AnalyticsManager>("AnalyticsManager", root.transform);
            Obj<NotificationManager>("NotificationManager", root.transform);
            Obj<StoreManager>("StoreManager", root.transform);
        }

        static void GameScene(Options o)
        {
            Camera camera = Obj<Camera>("Main Camera");
            camera.tag = "MainCamera";

            EffectManager effects = Obj<EffectManager>("EffectManager");
            GameObject game = Obj("Game");
            Game g = game.AddComponent<Game>();
            g.levelManagerInstance = Obj<LevelManager>("LevelManager", game.transform);
            g.levelManagerInstance.packDatabase = LevelDatabase(o.Levels);
            Managers(game);

            // Prefabs
            GameObject gridPrefab = Prefab("Grid", typeof(Grid));
            gridPrefab.AddComponent<BoxCollider2D>().size = new Vector2(GameConsts.GRID_SIZE, GameConsts.GRID_SIZE);
            GameObject tilePrefab = Prefab("Tile", typeof(Tile));
            tilePrefab.GetComponent<Tile>().overlayColor = new Color[] { Color.white, Color.black };
            GameObject dummy = Prefab("SpriteDummy", typeof(tk2dClippedSprite), typeof(MeshRenderer));
            GameObject effect = Prefab("AnimEffect", typeof(SpriteEffectController));
            List<GameObject> bundles = new List<GameObject>();
            foreach (string name in new[] { "antimage_tele", "bonusBullet", "enchanted-Bullet", "enchanted-line", "enchanted-spread", "enchantedRotate", "explosion", "explosion_screen", "explosion_screen_rainbow", "gemClock", "ice_bomb_text", "kill_star", "light_strike", "magicBullet", "magicBulletMini", "magic_disappear", "monster_transform", "shiny_border" })
            {
                bundles.Add(Prefab(name, typeof(tk2dSprite), typeof(MeshRenderer)));
            }
            Obj<TMPro.TextMeshPro>("Count", bundles.Find(b => b.name == "ice_bomb_text").transform);
            ObjectManager objects = Obj<ObjectManager>("ObjectManager");
            objects.tilePrefab = tilePrefab;
            objects.mapBorderPrefab = Prefab("MapBorder", typeof(tk2dSprite), typeof(MeshRenderer));
            objects.animEffectPrefab = effect;
            objects.spriteDummyPrefab = dummy;
            objects.spriteDummyCount = 10;
            objects.bundleEffectPrefabs = bundles.ToArray();
            objects.Holder = Obj("Holder", objects.transform).transform;

            // The camera rig: the game area in front of the camera, the menu area above it.
            GameManager manager = Obj<GameManager>("GameManager");
            GameObject master = Obj("GameMaster");
            manager.gameMasterTransform = master.transform;
            manager.GameplaySceneCoor = Vector2.zero;
            manager.MenuSceneCoor = new Vector2(0, -20);
            manager.TitleSceneCoor = new Vector2(0, -40);

            GameplayController play = Obj<GameplayController>("GameplayController", master.transform);
            MapController map = Obj<MapController>("Board", master.transform);
            play.mapController = map;
            map.mapBorder = Obj<MapBorder>("MapBorder", map.transform);
            map.mapBorder.mapController = map;
            map.gridSelector = Sprite("GridSelector", map.transform).transform;
            Dimmer(play, master.transform);
            play.touchInputHandler = Obj<TouchInputHandler>("TouchInput", master.transform);
            play.touchInputHandler.touchInputMask = -1;
            GridSpawner spawner = Obj<GridSpawner>("GridSpawner", map.transform);
            spawner.GridPrefab = gridPrefab;
            spawner.root = map.transform;
            spawner.targetMapController = map;
            spawner.colNum = GameConsts.MAP_WIDTH;
            spawner.rowNum = GameConsts.MAP_HEIGHT;

            HUDController hud = Obj<HUDController>("HUD", master.transform);
            hud.imageStars = new[] { Sprite("star1", hud.transform).GetComponent<tk2dSprite>(), Sprite("star2", hud.transform).GetComponent<tk2dSprite>(), Sprite("star3", hud.transform).GetComponent<tk2dSprite>() };
            hud.objectiveCounterPrefabs = ObjectiveCounters();

            BoosterController boosters = play.boosterController = Obj<BoosterController>("Boosters", master.transform);
            Items(boosters, hud.transform);
            Obj<GameplayUIController>("GameplayUI", master.transform);

            GamePopupManager popups = Obj<GamePopupManager>("Popups");
            Popups(popups, hud.objectiveCounterPrefabs);

            TitleScreenManager title = Obj<TitleScreenManager>("TitleScreen", master.transform);
            title.startScene = o.Start;
            title.startPack = o.Pack;
            title.startLevel = o.Level;

            AutoFill(camera.gameObject, game, objects.gameObject, manager.gameObject, master, popups.gameObject, effects.gameObject);
            spawner.SpawnGrids();
        }

        /// <summary>The objective counters in the order HUDController and ObjectiveSummary index them.</summary>
        static GameObject[] ObjectiveCounters()
        {
            GameObject[] counters =
            {
                Prefab("BackplaneCounter", typeof(ObjectiveHUDBackplane)),
                Prefab("TreasureCounter", typeof(ObjectiveHUDTreasure)),
                Prefab("FormationCounter", typeof(ObjectiveHUDGemFormation)),
                Prefab("ArcadeCounter", typeof(ObjectiveHUDArcade)),
                Prefab("RushCounter", typeof(ObjectiveHUDRush)),
            };
            counters[0].GetComponent<ObjectiveHUDBackplane>().successImage = Obj("successImage", counters[0].transform, false);
            counters[3].GetComponent<ObjectiveHUDArcade>().successImage = Obj("successImage", counters[3].transform, false);
            ObjectiveHUDTreasure treasure = counters[1].GetComponent<ObjectiveHUDTreasure>();
            Transform[] slots = Children("Treasure", 3, treasure.transform);
            treasure.treasureContainers = System.Array.ConvertAll(slots, c => c.gameObject);
            treasure.treasureSprite = System.Array.ConvertAll(slots, c => c.GetComponent<tk2dSprite>());
            treasure.treasureCounter = System.Array.ConvertAll(slots, c => Obj<TMPro.TextMeshPro>("Count", c));
            treasure.successImages = System.Array.ConvertAll(slots, c => Obj("successImage", c, false));
            treasure.HUDCounter = new int[3];
            treasure.containerLength = 6;
            // The formation's pattern: a 5 x 5 map of grids, each holding a tile.
            ObjectiveHUDGemFormation formation = counters[2].GetComponent<ObjectiveHUDGemFormation>();
            formation.successImage = Obj("successImage", formation.transform, false);
            formation.formationMap = Obj<MapController>("FormationMap", formation.transform);
            formation.formationMap.GridList = new List<Grid>();
            for (int i = 0; i < 25; i++)
            {
                Grid grid = Obj<Grid>("Grid", formation.formationMap.transform);
                grid.SetTile(Obj<Tile>("Tile", grid.transform));
                formation.formationMap.GridList.Add(grid);
            }
            return counters;
        }

        static T Popup<T>(string name, Transform parent) where T : Component
        {
            return Obj<T>(name, parent, false);
        }

        static Transform[] Children(string name, int count, Transform parent)
        {
            Transform[] list = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                list[i] = Sprite(name + (i + 1), parent).transform;
            }
            return list;
        }

        static tk2dSprite[] Sprites(string name, int count, Transform parent)
        {
            return System.Array.ConvertAll(Children(name, count, parent), t => t.GetComponent<tk2dSprite>());
        }

        static ObjectiveSummary Summary(Transform parent, GameObject[] counters)
        {
            ObjectiveSummary summary = Obj<ObjectiveSummary>("Summary", parent);
            summary.objectiveCounterPrefabs = counters;
            summary.possitiveColor = Color.green;
            summary.negativeColor = Color.red;
            return summary;
        }

        static void Popups(GamePopupManager popups, GameObject[] counters)
        {
            Transform p = popups.transform;
            popups.background = Obj<SpriteRenderer>("Background", p);
            popups.blackScreen = Sprite("BlackScreen", p);
            popups.blackScreen.SetActive(false);
            popups.propertyWindow = Obj("PropertyWindow", p, false);
            Obj<CurrencyBox>("Coins", popups.propertyWindow.transform).currency = CurrencyManager.Currency.COIN;

            PopupControllerModeSelect mode = popups.popupControllerModeSelect = Popup<PopupControllerModeSelect>("ModeSelect", p);
            mode.optionMenu = Obj("Options", mode.transform, false);
            mode.audioSFXToggle = Toggle("SFXToggle", mode.optionMenu.transform, popups.gameObject, "OnSFXToggle");
            mode.audioBGMToggle = Toggle("BGMToggle", mode.optionMenu.transform, popups.gameObject, "OnBGMToggle");

            PopupControllerLevelSelect select = popups.popupControllerLevelSelect = Popup<PopupControllerLevelSelect>("LevelSelect", p);
            select.levelList = Obj<QuickDynamicList>("LevelList", select.transform);
            select.levelList.maxSplit = 4;
            select.levelList.scrollableArea = Obj<tk2dUIScrollableArea>("Scroll", select.levelList.transform);
            select.levelList.scrollableArea.VisibleAreaLength = 4;
            select.levelList.scrollableArea.contentContainer = Obj("Content", select.levelList.scrollableArea.transform);
            GameObject level = Prefab("LevelItem", typeof(tk2dUILayout), typeof(LevelSelectItem), typeof(BoxCollider2D));
            level.AddComponent<tk2dUIItem>().sendMessageTarget = select.gameObject;
            level.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "SelectLevel";
            level.GetComponent<LevelSelectItem>().starSprites = Sprites("Star", 3, level.transform);
            level.GetComponent<LevelSelectItem>().touchCollider = level.GetComponent<BoxCollider2D>();
            select.levelList.prefabItem = level.GetComponent<tk2dUILayout>();
            select.confirmWindow = Popup<PopupControllerLevelSelectConfirm>("LevelConfirm", p);
            select.confirmWindow.stars = Sprites("Star", 3, select.confirmWindow.transform);

            popups.popupGoals = Popup<PopupControllerGoals>("Goals", p);
            popups.popupGoals.objectiveSummary = Summary(popups.popupGoals.transform, counters);
            popups.popupGoals.objectiveSummary.isInGoalPopup = true;
            popups.popupComplete = Popup<PopupControllerComplete>("Complete", p);
            popups.popupComplete.stars = Children("Star", 3, popups.popupComplete.transform);
            popups.popupFailedChallenge = Popup<PopupControllerFailedChallenge>("Failed", p);
            popups.popupFailedChallenge.objectiveSummary = Summary(popups.popupFailedChallenge.transform, counters);
            popups.popupFailedArcade = Popup<PopupControllerFailedArcade>("FailedArcade", p);
            popups.popupFinishRush = Popup<PopupControllerFinishRush>("FinishRush", p);
            popups.popupControllerContinue = Popup<PopupControllerContinue>("Continue", p);
            popups.popupControllerContinue.continueCost = 50;
            PopupControllerPause pause = popups.popupPause = Popup<PopupControllerPause>("Pause", p);
            pause.audioSFXToggle = Toggle("SFXToggle", pause.transform, popups.gameObject, "OnSFXToggle");
            pause.audioBGMToggle = Toggle("BGMToggle", pause.transform, popups.gameObject, "OnBGMToggle");
            popups.popupRate = Popup<PopupControllerRate>("Rate", p);
            popups.popupInvite = Popup<PopupControllerInvite>("Invite", p);
            popups.popupTutorial = Popup<PopupTutorial>("Tutorial", p);
            popups.popupTutorial.tutorialDatabase = Obj<TutorialDatabase>("TutorialDatabase", p);
            popups.popupTutorial.tutorialDatabase.tutorialDatabase = Tutorials();
            popups.popupControllerMainMenu = Popup<PopupControllerMainMenu>("MainMenu", p);
            popups.popupControllerMoreapp = Popup<PopupControllerMoreapp>("MoreApp", p);
            popups.popupControllerFullscreen = Popup<PopupControllerFullscreen>("Fullscreen", p);

            popups.popupShop = Popup<PopupControllerShop>("Shop", p);
            ShopController shop = popups.popupShop.shopController = Obj<ShopController>("ShopList", popups.popupShop.transform);
            string[] names = { "Hammer", "Dynamite", "Rocket", "Spiral" };
            shop.ListItem = new List<ShopItem>();
            for (int i = 0; i < names.Length; i++)
            {
                ShopItem item = Obj<ShopItem>(names[i], shop.transform);
                item.shopController = shop;
                item.type = (Booster.BoosterType)i;
                item.name = names[i];
                item.price = 100 + 50 * i;
                shop.ListItem.Add(item);
            }

            popups.popupGetCoin = Popup<PopupControllerGetCoin>("GetCoin", p);
            GetCoinController coins = popups.popupGetCoin.getCoinController = Obj<GetCoinController>("CoinOffers", popups.popupGetCoin.transform);
            coins.getCoinVideo = Obj<GetCoinItem>("VideoOffer", coins.transform);
            coins.getCoinVideo.reward = 20;
            coins.getCoinItemPrefab = Prefab("CoinOffer", typeof(GetCoinItem)).GetComponent<GetCoinItem>();
        }

        /// <summary>
        /// The gameplay black screen: in front of the board and behind the cells a tutorial raises
        /// (16 units nearer), its collider takes the touches that fall on dimmed cells.
        /// </summary>
        static void Dimmer(GameplayController play, Transform parent)
        {
            GameScreenController screen = play.gameScreenController = Obj<GameScreenController>("GameScreen", parent);
            screen.blackScreen = Sprite("BlackScreen", screen.transform).GetComponent<tk2dSprite>();
            screen.blackScreen.color = Color.clear;
            screen.blackScreen.transform.localPosition = new Vector3(0, 0, GameConsts.TUTORIAL_LOCAL_Z / 2);
            screen.blackScreen.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(20, 30);
            screen.blackScreen.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ids 1 and 2: the swap tutorial of level 71 and the step chained to it; id 3: the staff
        /// skill tutorial of level 5.
        /// </summary>
        static List<TutorialData> Tutorials()
        {
            GameObject skill = Prefab("Lvl5Tutorial", typeof(lvl5Tutorial));
            skill.GetComponent<lvl5Tutorial>().skillName = "Staff";
            return new List<TutorialData>
            {
                new TutorialData { tutorialName = "swap", finishTriggerType = TutorialData.FinishTriggerType.SWAP, tutorialText = "Swap two gems to make a line of three.", nextTutorialData = 1,
                    gridSettings = new List<TutorialGridSetup> { new TutorialGridSetup { position = new Vector2(3, 3), interactable = true }, new TutorialGridSetup { position = new Vector2(4, 3), interactable = true } } },
                new TutorialData { tutorialName = "goal", finishTriggerType = TutorialData.FinishTriggerType.TAP, tutorialText = "Clear the gems on the backplanes before the moves run out. Tap to play.", nextTutorialData = -1,
                    gridSettings = new List<TutorialGridSetup>() },
                new TutorialData { tutorialName = "staff", finishTriggerType = TutorialData.FinishTriggerType.TAP, tutorialText = "Your staff is full: tap to take it, then tap a gem.", nextTutorialData = -1,
                    objectsPrefab = skill, gridSettings = new List<TutorialGridSetup>() },
            };
        }

        /// <summary>The four boosters and the staff ability, each with its button.</summary>
        static void Items(BoosterController boosters, Transform parent)
        {
            string[] names = { "Hammer", "Dynamite", "Rocket", "Spiral" };
            boosters.itemList = new List<UsableItem>();
            for (int i = 0; i < names.Length; i++)
            {
                Booster b = Obj<Booster>(names[i], parent);
                b.type = (Booster.BoosterType)i;
                b.trigger = UsableItem.ItemTrigger.TARGETED;
                b.fillerType = UsableItem.ItemFillerType.INSTANT;
                b.touchInputMask = -1;
                b.itemSprite = Sprite("Sprite", b.transform).transform;
                boosters.itemList.Add(b);
            }
            Ability staff = Obj<Ability>("Staff", parent);
            staff.trigger = UsableItem.ItemTrigger.TARGETED;
            staff.fillerType = UsableItem.ItemFillerType.KILL;
            staff.fillerRate = 0.05f;
            staff.filler = 0;
            staff.activeCost = 0.5f;
            staff.touchInputMask = -1;
            staff.itemSprite = Sprite("Sprite", staff.transform).transform;
            StaffSkillBehavior meter = staff.gameObject.AddComponent<StaffSkillBehavior>();
            meter.abilityControl = staff;
            meter.isAutoTriggerIfFull = true;
            boosters.itemList.Add(staff);
        }

        static void HomeScene()
        {
            Camera camera = Obj<Camera>("Main Camera");
            camera.tag = "MainCamera";
            GameObject managers = Obj("Managers");
            Managers(managers);
            Obj<GamePopupManager>("Popups", managers.transform);
            HomeSceneController home = Obj<HomeSceneController>("Home");
            AutoFill(camera.gameObject, managers, home.gameObject);
        }
    }
}

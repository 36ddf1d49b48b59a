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
        public const int ChallengeMaps = 10;

        public static void Register(Options o)
        {
            Engine.RegisterScene("LoaderScene", () => AutoFill(Obj<LoaderScene>("LoaderScene").gameObject));
            Engine.RegisterScene("GameScene", () => GameScene(o));
            Engine.RegisterScene("LoadingScene", () => AutoFill(Obj<LoadingSceneController>("LoadingScene").gameObject));
            Engine.RegisterScene("HomeScene", HomeScene);
        }

        /// <summary>Pack 0 "Challenge": level i plays map i % 10 + 1; pack 1 "Rush".</summary>
        public static List<LevelPackData> LevelDatabase()
        {
            LevelPackData challenge = new LevelPackData { packName = "Challenge", levelLimit = ChallengeLevels, levelList = new List<LevelData>(), backToLevelSelect = true };
            for (int i = 0; i < ChallengeLevels; i++)
            {
                challenge.levelList.Add(new LevelData { levelName = "challenge_" + (i + 1), customData = (i % ChallengeMaps + 1).ToString(), tutorialID = i == 1 ? 1 : i == 4 ? 2 : 0 });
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

            GameObject game = Obj("Game");
            Game g = game.AddComponent<Game>();
            g.levelManagerInstance = Obj<LevelManager>("LevelManager", game.transform);
            g.levelManagerInstance.packDatabase = LevelDatabase();
            Managers(game);

            // Prefabs
            GameObject gridPrefab = Prefab("Grid", typeof(Grid));
            gridPrefab.AddComponent<BoxCollider2D>().size = new Vector2(GameConsts.GRID_SIZE, GameConsts.GRID_SIZE);
            GameObject tilePrefab = Prefab("Tile", typeof(Tile));
            tilePrefab.GetComponent<Tile>().overlayColor = new Color[] { Color.white, Color.black };
            GameObject dummy = Prefab("SpriteDummy", typeof(tk2dClippedSprite), typeof(MeshRenderer));
            GameObject effect = Prefab("AnimEffect", typeof(SpriteEffectController));
            List<GameObject> bundles = new List<GameObject>();
            foreach (string name in new[] { "antimage_tele", "bonusBullet", "enchanted-Bullet", "explosion", "explosion_screen", "explosion_screen_rainbow", "kill_star", "light_strike", "magicBullet", "magicBulletMini", "magic_disappear", "shiny_border" })
            {
                bundles.Add(Prefab(name));
            }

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

            GamePopupManager popups = Obj<GamePopupManager>("Popups");
            Popups(popups, master.transform);

            TitleScreenManager title = Obj<TitleScreenManager>("TitleScreen", master.transform);
            title.startScene = o.Start;
            title.startPack = o.Pack;
            title.startLevel = o.Level;

            AutoFill(camera.gameObject, game, objects.gameObject, manager.gameObject, master, popups.gameObject);
            spawner.SpawnGrids();
        }

        /// <summary>The objective counters in the order HUDController and ObjectiveSummary index them.</summary>
        static GameObject[] ObjectiveCounters()
        {
            return new[]
            {
                Prefab("BackplaneCounter", typeof(ObjectiveHUDBackplane)),
                Prefab("TreasureCounter", typeof(ObjectiveHUDTreasure)),
                Prefab("FormationCounter", typeof(ObjectiveHUDGemFormation)),
                Prefab("ArcadeCounter", typeof(ObjectiveHUDArcade)),
                Prefab("RushCounter", typeof(ObjectiveHUDRush)),
            };
        }

        static void Popups(GamePopupManager popups, Transform parent)
        {
            popups.background = Obj<SpriteRenderer>("Background", popups.transform);
            popups.blackScreen = Sprite("BlackScreen", popups.transform);
            popups.blackScreen.SetActive(false);
            popups.popupControllerModeSelect = Obj<PopupControllerModeSelect>("ModeSelect", popups.transform, false);
            popups.popupControllerLevelSelect = Obj<PopupControllerLevelSelect>("LevelSelect", popups.transform, false);
            popups.popupGoals = Obj<PopupControllerGoals>("Goals", popups.transform, false);
            popups.popupComplete = Obj<PopupControllerComplete>("Complete", popups.transform, false);
            popups.popupFailedChallenge = Obj<PopupControllerFailedChallenge>("Failed", popups.transform, false);
            popups.popupControllerContinue = Obj<PopupControllerContinue>("Continue", popups.transform, false);
            popups.popupPause = Obj<PopupControllerPause>("Pause", popups.transform, false);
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

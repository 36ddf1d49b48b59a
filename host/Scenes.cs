// The host's scenes: what each scene that the game loads by name holds, built the way the scene
// would hold it: the managers with the fields an inspector would set, the prefabs, and the board
// of 8 x 10 grids made by the game's own GridSpawner. Unset object fields are filled by Build.AutoFill.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Each builder is registered by scene name and runs when Engine loads that name; most of them
    /// end with AutoFill over the roots they made.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Both the number of levels the loop below creates and the pack's levelLimit.
        /// </summary>
        public const int ChallengeLevels = 190;
        /// <summary>The level (0-based) whose map 71 sets the gems of the swap tutorial.</summary>
        public const int SwapTutorialLevel = 70;

        public static void Register(Options o)
        {
            // LoaderScene and LoadingScene are single objects whose fields come only from
            // AutoFill.
            Engine.RegisterScene("LoaderScene", () => AutoFill(Obj<LoaderScene>("LoaderScene").gameObject));
            // The lambda captures the options, so GameScene reads the start scene, pack and level
            // when the scene is loaded.
            Engine.RegisterScene("GameScene", () => GameScene(o));
            Engine.RegisterScene("LoadingScene", () => AutoFill(Obj<LoadingSceneController>("LoadingScene").gameObject));
            Engine.RegisterScene("HomeScene", HomeScene);
            Engine.RegisterScene("MapEditorScene", MapEditorScene);
            Engine.RegisterScene("MapToolsScene", MapToolsScene);
        }

        /// <summary>
        /// Pack 0 "Challenge": level i plays the map named i + 1 as AutoFillDatabase names it, and
        /// the levels that have no map of their own share maps 1 to 10; after its last level the next
        /// level is pack 1 "Rush" (the only other pack; Rush, one level with no next, links nowhere).
        /// </summary>
        public static List<LevelPackData> LevelDatabase()
        {
            // LinkedPackID 1 is the index of rush in the list this method returns.
            LevelPackData challenge = new LevelPackData { packName = "Challenge", levelLimit = ChallengeLevels, levelList = new List<LevelData>(), backToLevelSelect = true, LinkedPackID = 1 };
            for (int i = 0; i < ChallengeLevels; i++)
            {
                // Map names are 1-based: level index 0 plays map "1".
                string map = (i + 1).ToString();
                // The check looks under the executable's own Resources/Maps folder.
                if (!System.IO.File.Exists(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Maps", map + ".txt")))
                {
                    // A level with no map file of its own reuses one of maps 1 to 10: index 22
                    // (level 23) without 23.txt plays map "3", since 22 % 10 + 1 = 3.
                    map = (i % 10 + 1).ToString();
                }
                // Index 70 gets tutorial 1 and index 4 gets tutorial 3; every other level gets 0.
                challenge.levelList.Add(new LevelData { levelName = "challenge_" + (i + 1), customData = map, tutorialID = i == SwapTutorialLevel ? 1 : i == 4 ? 3 : 0 });
            }
            // Rush sets no LinkedPackID, and its single level plays the map named "rush_1".
            LevelPackData rush = new LevelPackData { packName = "Rush", levelLimit = 1, levelList = new List<LevelData> { new LevelData { levelName = "rush_1", customData = "rush_1" } } };
            return new List<LevelPackData> { challenge, rush };
        }

        static GameObject Sprite(string name, Transform parent = null)
        {
            // Each sprite object gets a tk2dSprite and a MeshRenderer, the pair AutoFill also
            // makes for a tk2dBaseSprite field.
            GameObject go = Obj(name, parent);
            go.AddComponent<tk2dSprite>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>
        /// Six manager objects under root, left with no fields set so that the later AutoFill fills
        /// them.
        /// </summary>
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
            // The tag is what makes Camera.main return this camera, which Commands.Cell uses to
            // turn a cell into a screen point.
            camera.tag = "MainCamera";

            EffectManager effects = Obj<EffectManager>("EffectManager");
            GameObject game = Obj("Game");
            Game g = game.AddComponent<Game>();
            g.levelManagerInstance = Obj<LevelManager>("LevelManager", game.transform);
            // The two packs from LevelDatabase: Challenge at index 0 and Rush at index 1.
            g.levelManagerInstance.packDatabase = LevelDatabase();
            Managers(game);

            // Prefabs
            GameObject gridPrefab = Prefab("Grid", typeof(Grid));
            // A square collider one grid in size, so touches land on the grids that are spawned
            // from this prefab.
            gridPrefab.AddComponent<BoxCollider2D>().size = new Vector2(GameConsts.GRID_SIZE, GameConsts.GRID_SIZE);
            ObjectManager objects = Objects();

            // The camera rig: the game area in front of the camera, the menu area above it.
            GameManager manager = Obj<GameManager>("GameManager");
            GameObject master = Obj("GameMaster");
            // The game master is the rig that GameManager moves between these areas.
            manager.gameMasterTransform = master.transform;
            manager.GameplaySceneCoor = Vector2.zero;
            // The menu area sits 20 units below gameplay, and the title area 40 units below.
            manager.MenuSceneCoor = new Vector2(0, -20);
            manager.TitleSceneCoor = new Vector2(0, -40);

            GameplayController play = Obj<GameplayController>("GameplayController", master.transform);
            MapController map = Obj<MapController>("Board", master.transform);
            play.mapController = map;
            map.mapBorder = Obj<MapBorder>("MapBorder", map.transform);
            // The border needs the link back to its board, which AutoFill would not set, since the
            // board is its parent object and not a blank.
            map.mapBorder.mapController = map;
            map.gridSelector = Sprite("GridSelector", map.transform).transform;
            // Sets play.gameScreenController to a dimmer whose black screen sits in front of the
            // board.
            Dimmer(play, master.transform);
            play.touchInputHandler = Obj<TouchInputHandler>("TouchInput", master.transform);
            // -1 has every bit set, so the mask accepts touches on every layer.
            play.touchInputHandler.touchInputMask = -1;
            GridSpawner spawner = Obj<GridSpawner>("GridSpawner", map.transform);
            // The spawner is only configured here; the grids are made at the end of this method.
            spawner.GridPrefab = gridPrefab;
            spawner.root = map.transform;
            spawner.targetMapController = map;
            spawner.colNum = GameConsts.MAP_WIDTH;
            spawner.rowNum = GameConsts.MAP_HEIGHT;

            HUDController hud = Obj<HUDController>("HUD", master.transform);
            // Three sprites named star1 to star3 under the HUD.
            hud.imageStars = Sprites("star", 3, hud.transform);
            // The same counter prefabs go to the popups' objective summaries below, so the HUD and
            // the summaries share them.
            hud.objectiveCounterPrefabs = ObjectiveCounters();

            BoosterController boosters = play.boosterController = Obj<BoosterController>("Boosters", master.transform);
            Items(boosters, hud.transform);
            Obj<GameplayUIController>("GameplayUI", master.transform);

            GamePopupManager popups = Obj<GamePopupManager>("Popups");
            Popups(popups, hud.objectiveCounterPrefabs);

            TitleScreenManager title = Obj<TitleScreenManager>("TitleScreen", master.transform);
            // These three values come from --start, --pack and --level.
            title.startScene = o.Start;
            title.startPack = o.Pack;
            title.startLevel = o.Level;

            // Besides these roots, AutoFill also fills every prefab made by Build.Prefab since the
            // last fill, such as Grid, Tile and the counters.
            AutoFill(camera.gameObject, game, objects.gameObject, manager.gameObject, master, popups.gameObject, effects.gameObject);
            // The grids are spawned after AutoFill, so the Grid prefab and the spawner already
            // hold their filled fields when the copies are made.
            spawner.SpawnGrids();
        }

        /// <summary>The object pool with its prefabs: tile, map border, sprite effect, sprite dummy and the bundle effects.</summary>
        static ObjectManager Objects()
        {
            GameObject tilePrefab = Prefab("Tile", typeof(Tile));
            // Two overlay colours, white then black.
            tilePrefab.GetComponent<Tile>().overlayColor = new Color[] { Color.white, Color.black };
            // SpriteDummy uses a clipped sprite; spriteDummyCount below is set to 10.
            GameObject dummy = Prefab("SpriteDummy", typeof(tk2dClippedSprite), typeof(MeshRenderer));
            GameObject effect = Prefab("AnimEffect", typeof(SpriteEffectController));
            List<GameObject> bundles = new List<GameObject>();
            // Each bundle effect is a sprite prefab named exactly as in this list.
            foreach (string name in new[] { "antimage_tele", "bonusBullet", "enchanted-Bullet", "enchanted-line", "enchanted-spread", "enchantedRotate", "explosion", "explosion_screen", "explosion_screen_rainbow", "gemClock", "ice_bomb_text", "kill_star", "light_strike", "magicBullet", "magicBulletMini", "magic_disappear", "monster_transform", "shiny_border" })
            {
                bundles.Add(Prefab(name, typeof(tk2dSprite), typeof(MeshRenderer)));
            }
            // Only the ice_bomb_text effect gets a TextMeshPro child, named Count.
            Obj<TMPro.TextMeshPro>("Count", bundles.Find(b => b.name == "ice_bomb_text").transform);
            ObjectManager objects = Obj<ObjectManager>("ObjectManager");
            objects.tilePrefab = tilePrefab;
            objects.mapBorderPrefab = Prefab("MapBorder", typeof(tk2dSprite), typeof(MeshRenderer));
            objects.animEffectPrefab = effect;
            objects.spriteDummyPrefab = dummy;
            objects.spriteDummyCount = 10;
            objects.bundleEffectPrefabs = bundles.ToArray();
            // Holder is a plain child transform of the pool.
            objects.Holder = Obj("Holder", objects.transform).transform;
            return objects;
        }

        /// <summary>The objective counters in the order HUDController and ObjectiveSummary index them.</summary>
        static GameObject[] ObjectiveCounters()
        {
            // The order is the index other code uses: 0 backplane, 1 treasure, 2 formation, 3
            // arcade, 4 rush. Reordering them changes which counter each objective shows.
            GameObject[] counters =
            {
                Prefab("BackplaneCounter", typeof(ObjectiveHUDBackplane)),
                Prefab("TreasureCounter", typeof(ObjectiveHUDTreasure)),
                Prefab("FormationCounter", typeof(ObjectiveHUDGemFormation)),
                Prefab("ArcadeCounter", typeof(ObjectiveHUDArcade)),
                Prefab("RushCounter", typeof(ObjectiveHUDRush)),
            };
            // Success images start inactive, as the false argument makes them.
            counters[0].GetComponent<ObjectiveHUDBackplane>().successImage = Obj("successImage", counters[0].transform, false);
            counters[3].GetComponent<ObjectiveHUDArcade>().successImage = Obj("successImage", counters[3].transform, false);
            ObjectiveHUDTreasure treasure = counters[1].GetComponent<ObjectiveHUDTreasure>();
            // Three sprite slots named Treasure1 to Treasure3.
            Transform[] slots = Children("Treasure", 3, treasure.transform);
            // The four arrays below are parallel: index i of each belongs to slot i.
            treasure.treasureContainers = System.Array.ConvertAll(slots, c => c.gameObject);
            treasure.treasureSprite = System.Array.ConvertAll(slots, c => c.GetComponent<tk2dSprite>());
            treasure.treasureCounter = System.Array.ConvertAll(slots, c => Obj<TMPro.TextMeshPro>("Count", c));
            treasure.successImages = System.Array.ConvertAll(slots, c => Obj("successImage", c, false));
            // Three counts, all starting at 0.
            treasure.HUDCounter = new int[3];
            treasure.containerLength = 6;
            // The formation's pattern: a 5 x 5 map of grids, each holding a tile.
            ObjectiveHUDGemFormation formation = counters[2].GetComponent<ObjectiveHUDGemFormation>();
            formation.successImage = Obj("successImage", formation.transform, false);
            // The formation map's GridList is built by hand instead of by a spawner, so its 25
            // grids keep the default position.
            formation.formationMap = Obj<MapController>("FormationMap", formation.transform);
            formation.formationMap.GridList = new List<Grid>();
            for (int i = 0; i < 25; i++)
            {
                Grid grid = Obj<Grid>("Grid", formation.formationMap.transform);
                // Each grid holds a Tile that is its own child object.
                grid.SetTile(Obj<Tile>("Tile", grid.transform));
                formation.formationMap.GridList.Add(grid);
            }
            return counters;
        }

        static T Popup<T>(string name, Transform parent) where T : Component
        {
            // Every popup starts inactive.
            return Obj<T>(name, parent, false);
        }

        static Transform[] Children(string name, int count, Transform parent)
        {
            Transform[] list = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                // Names are 1-based, so a count of 3 gives name1, name2 and name3.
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
            // Green for the positive colour and red for the negative one.
            summary.possitiveColor = Color.green;
            summary.negativeColor = Color.red;
            return summary;
        }

        static void Popups(GamePopupManager popups, GameObject[] counters)
        {
            Transform p = popups.transform;
            // Only the background and the two objects below are made here; the rest of the
            // manager's fields are left to AutoFill.
            popups.background = Obj<SpriteRenderer>("Background", p);
            popups.blackScreen = Sprite("BlackScreen", p);
            // The black screen starts hidden, and so does the property window on the next line.
            popups.blackScreen.SetActive(false);
            popups.propertyWindow = Obj("PropertyWindow", p, false);
            Obj<CurrencyBox>("Coins", popups.propertyWindow.transform).currency = CurrencyManager.Currency.COIN;

            PopupControllerModeSelect mode = popups.popupControllerModeSelect = Popup<PopupControllerModeSelect>("ModeSelect", p);
            mode.optionMenu = Obj("Options", mode.transform, false);
            // Both toggles live in the hidden options menu and send their messages to the popup
            // manager.
            mode.audioSFXToggle = Toggle("SFXToggle", mode.optionMenu.transform, popups.gameObject, "OnSFXToggle");
            mode.audioBGMToggle = Toggle("BGMToggle", mode.optionMenu.transform, popups.gameObject, "OnBGMToggle");
            // The label child lets "click RemoveAds <word>" find the button through
            // Commands.Labelled.
            mode.removeAdsButton = Label(Button("RemoveAds", mode.transform, popups.gameObject, "RemoveAds").gameObject, "Remove ads");

            PopupControllerLevelSelect select = popups.popupControllerLevelSelect = Popup<PopupControllerLevelSelect>("LevelSelect", p);
            select.levelList = Obj<QuickDynamicList>("LevelList", select.transform);
            // The list splits at 4, and the scroll area shows a length of 4.
            select.levelList.maxSplit = 4;
            select.levelList.scrollableArea = Obj<tk2dUIScrollableArea>("Scroll", select.levelList.transform);
            select.levelList.scrollableArea.VisibleAreaLength = 4;
            select.levelList.scrollableArea.contentContainer = Obj("Content", select.levelList.scrollableArea.transform);
            // The template the level list copies; copies are named LevelItem(Clone), which Find's
            // "LevelItem#N" form also counts.
            GameObject level = Prefab("LevelItem", typeof(tk2dUILayout), typeof(LevelSelectItem), typeof(BoxCollider2D));
            // A click on any level item sends SelectLevel to the level-select popup.
            level.AddComponent<tk2dUIItem>().sendMessageTarget = select.gameObject;
            level.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "SelectLevel";
            level.GetComponent<LevelSelectItem>().starSprites = Sprites("Star", 3, level.transform);
            // The touch collider is the same BoxCollider2D the prefab was made with.
            level.GetComponent<LevelSelectItem>().touchCollider = level.GetComponent<BoxCollider2D>();
            select.levelList.prefabItem = level.GetComponent<tk2dUILayout>();
            select.confirmWindow = Popup<PopupControllerLevelSelectConfirm>("LevelConfirm", p);
            select.confirmWindow.stars = Sprites("Star", 3, select.confirmWindow.transform);

            popups.popupGoals = Popup<PopupControllerGoals>("Goals", p);
            popups.popupGoals.objectiveSummary = Summary(popups.popupGoals.transform, counters);
            // Only the goals popup's summary has this flag set; the failed popup's summary keeps
            // the default.
            popups.popupGoals.objectiveSummary.isInGoalPopup = true;
            popups.popupComplete = Popup<PopupControllerComplete>("Complete", p);
            // The complete popup's stars are Transforms, unlike the tk2dSprite stars of the
            // confirm window.
            popups.popupComplete.stars = Children("Star", 3, popups.popupComplete.transform);
            popups.popupFailedChallenge = Popup<PopupControllerFailedChallenge>("Failed", p);
            popups.popupFailedChallenge.objectiveSummary = Summary(popups.popupFailedChallenge.transform, counters);
            popups.popupFailedArcade = Popup<PopupControllerFailedArcade>("FailedArcade", p);
            popups.popupFinishRush = Popup<PopupControllerFinishRush>("FinishRush", p);
            popups.popupControllerContinue = Popup<PopupControllerContinue>("Continue", p);
            // Continuing costs 50.
            popups.popupControllerContinue.continueCost = 50;
            PopupControllerPause pause = popups.popupPause = Popup<PopupControllerPause>("Pause", p);
            // The pause toggles send the same messages as the mode-select toggles.
            pause.audioSFXToggle = Toggle("SFXToggle", pause.transform, popups.gameObject, "OnSFXToggle");
            pause.audioBGMToggle = Toggle("BGMToggle", pause.transform, popups.gameObject, "OnBGMToggle");
            popups.popupRate = Popup<PopupControllerRate>("Rate", p);
            popups.popupRate.textTitle = Obj<TMPro.TextMeshPro>("Title", popups.popupRate.transform);
            popups.popupRate.textTitle.text = "Enjoying the game? Rate us!";
            popups.popupInvite = Popup<PopupControllerInvite>("Invite", p);
            Invite(popups.popupInvite.gameObject);
            popups.popupTutorial = Popup<PopupTutorial>("Tutorial", p);
            // The database sits under the popups root and stays active while the tutorial popup is
            // hidden.
            popups.popupTutorial.tutorialDatabase = Obj<TutorialDatabase>("TutorialDatabase", p);
            popups.popupTutorial.tutorialDatabase.tutorialDatabase = Tutorials();
            popups.popupControllerMainMenu = Popup<PopupControllerMainMenu>("MainMenu", p);
            popups.popupControllerMoreapp = Popup<PopupControllerMoreapp>("MoreApp", p);
            popups.popupControllerFullscreen = Popup<PopupControllerFullscreen>("Fullscreen", p);

            popups.popupShop = Popup<PopupControllerShop>("Shop", p);
            ShopController shop = popups.popupShop.shopController = Obj<ShopController>("ShopList", popups.popupShop.transform);
            // The index of each name is cast to BoosterType below, so this order must match the
            // booster order in Items.
            string[] names = { "Hammer", "Dynamite", "Rocket", "Spiral" };
            shop.ListItem = new List<ShopItem>();
            for (int i = 0; i < names.Length; i++)
            {
                ShopItem item = Obj<ShopItem>(names[i], shop.transform);
                item.shopController = shop;
                item.type = (Booster.BoosterType)i;
                item.name = names[i];
                // The prices are 100, 150, 200 and 250.
                item.price = 100 + 50 * i;
                shop.ListItem.Add(item);
                // Each Buy button sends BuyButtonClick to its own shop item.
                Button("Buy", item.transform, item.gameObject, "BuyButtonClick");
            }
            Button("Close", popups.popupShop.transform, popups.popupShop.gameObject, "Close");
            Button("FreeCoins", popups.popupShop.transform, popups.popupShop.gameObject, "GetFreeCoin");
            // One of two objects named ShopButton (the other is under GetCoin); a path such as
            // "LevelSelect/ShopButton" picks this one.
            Button("ShopButton", select.transform, popups.gameObject, "OpenItemShop");

            popups.popupGetCoin = Popup<PopupControllerGetCoin>("GetCoin", p);
            Button("ShopButton", popups.popupGetCoin.transform, popups.popupGetCoin.gameObject, "OpenShop");
            GetCoinController coins = popups.popupGetCoin.getCoinController = Obj<GetCoinController>("CoinOffers", popups.popupGetCoin.transform);
            // itemSize is set to (0, -2).
            coins.itemSize = new Vector2(0, -2);
            coins.getCoinVideo = Obj<GetCoinItem>("VideoOffer", coins.transform);
            coins.getCoinVideo.reward = 20;
            coins.getCoinVideo.name = "Watch a video";
            coins.getCoinVideo.description = "+20 coins";
            coins.getCoinVideo.type = GetCoinItem.RewardType.WATCH_VIDEO;
            // The template for coin offers; only the video offer above exists from the start.
            coins.getCoinItemPrefab = Prefab("CoinOffer", typeof(GetCoinItem)).GetComponent<GetCoinItem>();
        }

        static GameObject Label(GameObject go, string text)
        {
            // Returns the same object so the call can wrap a Button call and be assigned in one
            // line.
            Obj<TMPro.TextMeshPro>("Label", go.transform).text = text;
            return go;
        }

        /// <summary>The invite list: select all, send, and the row prefab (name, picture, tick).</summary>
        static void Invite(GameObject popup)
        {
            ObraNor.InviteHandler invite = popup.AddComponent<ObraNor.InviteHandler>();
            // Three 1-by-1 sprites named unchecked, partial and checked, each on its own new
            // texture.
            invite.stateSprites = System.Array.ConvertAll(new[] { "unchecked", "partial", "checked" }, n => { UnityEngine.Sprite s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero); s.name = n; return s; });
            invite.loadingPanel = Label(Obj("Loading", popup.transform), "Loading friends...");
            invite.btnSlctAll = Label(Button("SelectAll", popup.transform, popup, "TglSelectAllClickHandler").gameObject, "Select all");
            // The select-all button also gets a SpriteRenderer for its state sprite.
            invite.selectAllSprite = invite.btnSlctAll.AddComponent<SpriteRenderer>();
            invite.btnInvite = Label(Button("SendInvites", popup.transform, popup, "SendInvites").gameObject, "Send");
            // The send button starts hidden.
            invite.btnInvite.SetActive(false);
            invite.itemInvitePref = Prefab("ItemInvite", typeof(ObraNor.ListItemInvite)).GetComponent<ObraNor.ListItemInvite>();
            // The row's tick toggle has no target or method.
            invite.itemInvitePref.tglBtn = Toggle("Tick", invite.itemInvitePref.transform, null, null);
            invite.invTitle = "Match3";
            invite.invMessage = "Come and play with me!";
        }

        /// <summary>
        /// The gameplay black screen: in front of the board and behind the cells a tutorial raises
        /// (16 units nearer), its collider takes the touches that fall on dimmed cells.
        /// </summary>
        static void Dimmer(GameplayController play, Transform parent)
        {
            GameScreenController screen = play.gameScreenController = Obj<GameScreenController>("GameScreen", parent);
            screen.blackScreen = Sprite("BlackScreen", screen.transform).GetComponent<tk2dSprite>();
            // A clear colour keeps the screen invisible even while it is active.
            screen.blackScreen.color = Color.clear;
            // Its z is half of GameConsts.TUTORIAL_LOCAL_Z.
            screen.blackScreen.transform.localPosition = new Vector3(0, 0, GameConsts.TUTORIAL_LOCAL_Z / 2);
            // A 20-by-30 collider covering the board area takes the touches.
            screen.blackScreen.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(20, 30);
            // Starts inactive, like the other black screens.
            screen.blackScreen.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ids 1 and 2: the swap tutorial of level 71 and the step chained to it; id 3: the staff
        /// skill tutorial of level 5.
        /// </summary>
        static List<TutorialData> Tutorials()
        {
            // The object prefab of the staff tutorial, with its skillName set to "Staff".
            GameObject skill = Prefab("Lvl5Tutorial", typeof(lvl5Tutorial));
            skill.GetComponent<lvl5Tutorial>().skillName = "Staff";
            // Entries in order: swap, goal, staff. Only swap has interactable cells, the two at
            // (3, 3) and (4, 3); swap sets nextTutorialData to 1, and the other two set it to -1.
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
            // The same order as the shop's names, so the booster types of both lists line up.
            string[] names = { "Hammer", "Dynamite", "Rocket", "Spiral" };
            boosters.itemList = new List<UsableItem>();
            for (int i = 0; i < names.Length; i++)
            {
                // Button is called with no target because the Booster's object exists only after
                // it returns; the next line points the click at that object itself.
                Booster b = Button(names[i], parent, null, "OnTouch").gameObject.AddComponent<Booster>();
                b.GetComponent<tk2dUIItem>().sendMessageTarget = b.gameObject;
                b.type = (Booster.BoosterType)i;
                b.trigger = UsableItem.ItemTrigger.TARGETED;
                b.fillerType = UsableItem.ItemFillerType.INSTANT;
                // -1 again accepts touches on every layer.
                b.touchInputMask = -1;
                b.itemSprite = Sprite("Sprite", b.transform).transform;
                boosters.itemList.Add(b);
            }
            Ability staff = Button("Staff", parent, null, "OnTouch").gameObject.AddComponent<Ability>();
            staff.GetComponent<tk2dUIItem>().sendMessageTarget = staff.gameObject;
            staff.trigger = UsableItem.ItemTrigger.TARGETED;
            // The staff fills by KILL at a rate of 0.05, starts at 0 and has an activeCost of 0.5.
            staff.fillerType = UsableItem.ItemFillerType.KILL;
            staff.fillerRate = 0.05f;
            staff.filler = 0;
            staff.activeCost = 0.5f;
            staff.touchInputMask = -1;
            staff.itemSprite = Sprite("Sprite", staff.transform).transform;
            // The meter drives the staff ability, and isAutoTriggerIfFull is set.
            StaffSkillBehavior meter = staff.gameObject.AddComponent<StaffSkillBehavior>();
            meter.abilityControl = staff;
            meter.isAutoTriggerIfFull = true;
            boosters.itemList.Add(staff);
        }

        static void HomeScene()
        {
            Camera camera = Obj<Camera>("Main Camera");
            camera.tag = "MainCamera";
            GameObject game = Obj("Game");
            game.AddComponent<Game>();
            Managers(game);
            // Idle: the popups' black screen pauses it.
            GameplayController play = Obj<GameplayController>("GameplayController");
            GamePopupManager popups = Obj<GamePopupManager>("Popups");
            // HomeScene has no HUD, so it builds its own counters just for the popups' summaries.
            Popups(popups, ObjectiveCounters());
            HomeSceneController home = Obj<HomeSceneController>("Home");
            // Both login buttons and both toggles send their messages to the home controller.
            home.btnFacebookLogin = Label(Button("Login", home.transform, home.gameObject, "LoginFacebook").gameObject, "Log in with Facebook");
            home.btnFacebookLogout = Label(Button("Logout", home.transform, home.gameObject, "LogoutFacebook").gameObject, "Log out");
            home.audioSFXToggle = Toggle("SFXToggle", home.transform, home.gameObject, "OnSFXToggle");
            home.audioBGMToggle = Toggle("BGMToggle", home.transform, home.gameObject, "OnBGMToggle");
            // The camera, game, play, popups and home roots are filled in one pass.
            AutoFill(camera.gameObject, game, play.gameObject, popups.gameObject, home.gameObject);
        }

        /// <summary>
        /// The map editor: the board, the collectors under it (treasure panel) and the 5x5 gem
        /// formation panel beside it, each of grids spawned by GridSpawner.SpawnMapEditorGrids; the
        /// palette, the fields, the toggle groups and the save, load and reset buttons.
        /// </summary>
        static void MapEditorScene()
        {
            Camera camera = Obj<Camera>("Main Camera");
            camera.tag = "MainCamera";
            ObjectManager objects = Objects();
            Obj<GamePopupManager>("Popups"); // TouchInputHandler tells it of touches; no popup here
            GameObject editor = Obj("MapEditor");
            TouchInputHandler touch = Obj<TouchInputHandler>("TouchInput", editor.transform);
            touch.touchInputMask = -1;
            // The editor has its own Grid prefab, with the same collider size as in GameScene.
            GameObject grid = Prefab("Grid", typeof(Grid));
            grid.AddComponent<BoxCollider2D>().size = new Vector2(GameConsts.GRID_SIZE, GameConsts.GRID_SIZE);
            // The board is 8 by 10 at the origin, the collectors 8 by 1 at y -7.2, and the
            // formation cells 5 by 5 at x 10.
            MapController board = EditorGrids("Board", editor.transform, grid, 8, 10, Vector3.zero);
            GameObject treasure = Obj("TreasurePanel", editor.transform);
            MapController collectors = EditorGrids("Collectors", treasure.transform, grid, 8, 1, new Vector3(0, -7.2f, 0));
            GameObject formation = Obj("FormationPanel", editor.transform);
            MapController formationMap = EditorGrids("FormationCells", formation.transform, grid, 5, 5, new Vector3(10, 0, 0));
            // The grids are filled before they are spawned, so spawning copies a filled prefab.
            AutoFill(camera.gameObject, objects.gameObject, editor);
            // Finds the three spawners made by EditorGrids.
            foreach (GridSpawner spawner in editor.GetComponentsInChildren<GridSpawner>())
            {
                spawner.SpawnMapEditorGrids();
            }

            // Made after the grids, so that the grids wake first, as the editor's Awake needs.
            MapEditorUI ui = Obj<MapEditorUI>("EditorUI");
            Transform u = ui.transform;
            MapEditorController controller = Obj<MapEditorController>("MapEditorController", u);
            controller.mapController = board;
            // The controller and the UI share the same formation and collector maps.
            controller.gemFormationMap = ui.gemFormationMap = formationMap;
            controller.collectableColMap = ui.collectableColMap = collectors;
            controller.touchInputHandler = touch;
            controller.mapEditorUI = ui;
            ui.mapEditorController = controller;
            ui.textWorld = Obj<tk2dUITextInput>("Name", u);
            ui.textMode = Obj<tk2dUITextInput>("Mode", u);
            // With no target, a change of limit type sends no message.
            ui.limitSelector = Group("LimitType", u, null, null, "Time", "Move");
            ui.textLimitCount = Obj<tk2dUITextInput>("LimitCount", u);
            ui.StarConfigure = new[] { Obj<tk2dUITextInput>("Star1", u), Obj<tk2dUITextInput>("Star2", u), Obj<tk2dUITextInput>("Star3", u) };
            ui.textMaxGemType = Obj<tk2dUITextInput>("GemCount", u);
            // A change of layer sends ResetItemList to the UI, and a change of objective sends
            // SelectObjectiveType.
            ui.layerSelector = Group("Layer", u, ui.gameObject, "ResetItemList", "Shape", "Obstacle", "Gem");
            ui.objectiveTypeSelector = Group("Objective", u, ui.gameObject, "SelectObjectiveType", "Backplane", "Treasure", "Formation");
            ui.panelTreasure = treasure;
            ui.panelGemFormation = formation;
            // Three treasure inputs placed under the treasure panel, next to the collectors.
            ui.textTreasures = new List<tk2dUITextInput> { Obj<tk2dUITextInput>("Treasure1", treasure.transform), Obj<tk2dUITextInput>("Treasure2", treasure.transform), Obj<tk2dUITextInput>("Treasure3", treasure.transform) };
            ui.textFormationCount = Obj<tk2dUITextInput>("FormationCount", formation.transform);

            // The palette: one column long enough for the 31 gem items; the item is the list's template.
            QuickDynamicList list = ui.usableItemList = Obj<QuickDynamicList>("Palette", u);
            list.scrollableArea = Obj<tk2dUIScrollableArea>("Scroll", list.transform);
            // The scroll area shows a length of 31.
            list.scrollableArea.VisibleAreaLength = 31;
            list.scrollableArea.contentContainer = Obj("Content", list.scrollableArea.transform);
            MapEditorItem item = Obj<MapEditorItem>("Item", list.transform);
            item.mapEditorUI = ui;
            // The item object is the template; its tk2dUILayout is what the list copies.
            list.prefabItem = item.gameObject.AddComponent<tk2dUILayout>();
            tk2dUIItem pick = item.gameObject.AddComponent<tk2dUIItem>();
            pick.sendMessageTarget = ui.gameObject;
            // A click on a palette item sends SelectItemInList to the UI.
            pick.SendMessageOnClickMethodName = "SelectItemInList";
            ui.selectedItemImage = Obj<MapEditorItem>("SelectedItem", u);
            ui.selectedItemImage.mapEditorUI = ui;
            // Save, Load and Reset send their messages to the controller.
            Button("Save", u, controller.gameObject, "SaveMapData");
            Button("Load", u, controller.gameObject, "LoadMapData");
            Button("Reset", u, controller.gameObject, "ResetMapEditor");
            // Only the UI's tree and the prefabs made since the last fill are searched here, so
            // the UI's links to the board, panels and touch input are the ones set by hand above.
            AutoFill(ui.gameObject);
        }

        static MapController EditorGrids(string name, Transform parent, GameObject gridPrefab, int cols, int rows, Vector3 at)
        {
            // The map is only built here; the caller spawns its grids after AutoFill.
            MapController map = Obj<MapController>(name, parent);
            map.transform.localPosition = at;
            GridSpawner spawner = Obj<GridSpawner>("GridSpawner", map.transform);
            spawner.GridPrefab = gridPrefab;
            spawner.root = map.transform;
            spawner.targetMapController = map;
            spawner.colNum = cols;
            spawner.rowNum = rows;
            return map;
        }

        static tk2dUIToggleButtonGroup Group(string name, Transform parent, GameObject target, string method, params string[] toggles)
        {
            tk2dUIToggleButtonGroup group = Obj<tk2dUIToggleButtonGroup>(name, parent);
            // Each toggle is named by its label and has no target or method; the group sends the
            // change message.
            group.toggleBtns = System.Array.ConvertAll(toggles, t => Toggle(t, group.transform, null, null));
            group.SelectedIndex = -1; // none on until a click or the editor's reset picks one
            group.sendMessageTarget = target;
            group.SendMessageOnChangeMethodName = method;
            return group;
        }

        /// <summary>The map tools' run: AutoFillDatabase names pack 0's levels, RepairMaps rewrites their maps.</summary>
        static void MapToolsScene()
        {
            // No camera and no AutoFill here, so the objects hold only the fields set in this
            // method.
            Game game = Obj<Game>("Game");
            game.levelManagerInstance = Obj<LevelManager>("LevelManager", game.transform);
            game.levelManagerInstance.packDatabase = LevelDatabase();
            // AutoFillDatabase is given the level manager that holds the two packs from
            // LevelDatabase.
            Obj<AutoFillDatabase>("AutoFillDatabase", game.transform).database = game.levelManagerInstance;
            Obj<RepairMaps>("RepairMaps", game.transform);
            game.gameServicesManagerInstance = Obj<GameServicesManager>("GameServicesManager", game.transform);
        }
    }
}

// The scene stand-ins: each builds one scene's objects with the project's components, as the editor's scene would
// hold them. What a scene leaves empty is filled by Placeholders.
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds each named scene in code and then fills whatever the build left empty. Player.Start
    /// installs Build as the engine's scene builder.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The sizes the scenes give to arrays of serialized references ("Component.field").</summary>
        public static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int>
        {
            ["ComboManager.IconViewPrefab"] = 3,
            ["ComboManager.perfabsPack03"] = 3,
            ["ComboManager.comboEmpties"] = 3,
            ["ComboManager.txt_nameItem"] = 3,
            ["MissionEmpty.imgSprite"] = 3,
            ["DailyManager.claimObjects"] = 7,
            ["DailyObject.sprites"] = 3,
            ["ShopObject.sprites"] = 3,
            ["ShopManager.imgTab"] = 2,
            ["SpinFreeTimer.sprite"] = 2,
            ["FortuneWheelManager.lightSpin"] = 8,
            ["FortuneWheelManager.spritesLight"] = 2,
            ["FortuneWheelManager.empties"] = 8,
            ["FortuneWheelManager.rootTrans"] = 2,
            ["PlayWheelManager.lightSpin"] = 8,
            ["PlayWheelManager.spritesLight"] = 2,
            ["PlayWheelManager.empties"] = 8,
            ["PlayWheelManager.rootTrans"] = 2,
            ["CardManager.cardEmpties"] = 5,
            ["BGManager.bg_sprites"] = 5,
            ["StarFxController.stars"] = 3,
            ["FireWorkController.heartParticle"] = 3,
        };

        public static bool Build(string name)
        {
            // A snapshot of the live objects before the build, so the objects this build adds can
            // be told apart from those kept from an earlier scene.
            HashSet<GameObject> before = new HashSet<GameObject>(Engine.LiveObjects());
            switch (name)
            {
                case "ScreenIntro":
                    Intro();
                    break;
                case "ScreenHome":
                    Home();
                    break;
                case "ScreenMap":
                    Map();
                    break;
                case "PlayGame_Mode1":
                    Play(false);
                    break;
                case "PlayGame_Mode2":
                    Play(true);
                    break;
                default:
                    // An unknown name returns false without building or filling anything.
                    return false;
            }
            // Only the new objects have their fields filled, but Fill finds instances across the
            // whole scene, so kept managers can fill references.
            Placeholders.Fill(Engine.LiveObjects().Where(g => !before.Contains(g)).ToList());
            return true;
        }

        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            // Returns a component the object already has, so Make<Transform> gives the new
            // object's own transform instead of adding a second one.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>
        /// An object with only a Transform, which Look prints as a bare panel. It is created active
        /// unless the caller says otherwise.
        /// </summary>
        static GameObject Panel(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>The objects every scene has: the camera, and the sound and music players (kept across scenes).</summary>
        static Transform Common()
        {
            Camera cam = Make<Camera>("Main Camera");
            // The MainCamera tag lets Camera.main find it, and Player.Pointer depends on that. The
            // camera sits at z = -10, looking at the level plane at z = 0.
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            SoundManager sound = Make<SoundManager>("SoundManager");
            // Four sound sources, each a child of the SoundManager.
            sound._SoundSource = Enumerable.Range(0, 4).Select(i => Make<AudioSource>("SoundSource_" + i, sound.transform)).ToArray();
            string[] clips = { "CLICK", "COIN", "REWARD_COIN", "SPIN_ROTATE", "GAME_OVER", "STAR", "LEVEL_COMPLETE", "CAT", "PAGE_LEVEL", "FireWork_0", "FireWork_1", "FireWork_2", "CUT", "DOG", "STARTGAME", "DROP" };
            // The clips are named AudioClip objects in this order; only their names are set.
            sound._ClipSound = clips.Select(c => new AudioClip { name = c }).ToArray();
            MusicManager music = Make<MusicManager>("MusicManager");
            music._MusicSource = Make<AudioSource>("MusicSource", music.transform);
            // The music source holds one looping clip named "music".
            music._MusicSource.clip = new AudioClip { name = "music" };
            music._MusicSource.loop = true;
            // Every scene's UI goes under this Canvas.
            return Make<Canvas>("Canvas").transform;
        }

        static void Intro()
        {
            Transform canvas = Common();
            IntroManager intro = Make<IntroManager>("IntroManager", canvas);
            intro.root_Intro = intro.gameObject.AddComponent<CanvasGroup>();
            // Three page images, with sprites named Page_1 to Page_3, which Look prints.
            intro.mPage = Enumerable.Range(1, 3).Select(i => Make<Image>("Page_" + i, intro.transform)).ToArray();
            foreach (Image page in intro.mPage)
            {
                page.sprite = new Sprite { name = page.name };
            }
            intro.btn_next = Make<Button>("Next", intro.transform);
            intro.btn_skip = Make<Button>("Skip", intro.transform);
            intro.loadingScene = Make<CanvasGroup>("Loading", canvas);
            // loadingScene is in Hidden, but Hidden applies only to placeholders that
            // Placeholders.Make creates. This object is made here, so it stays active and is
            // hidden by its alpha of 0.
            intro.loadingScene.alpha = 0;
        }

        /// <summary>Game objects the scenes keep hidden until the game shows them (dialogs, badges, overlays), by field name.</summary>
        public static readonly HashSet<string> Hidden = new HashSet<string>
        {
            "rateGameDialog", "settingDialog", "bonusDialog", "teamsOfServies", "loadingGame", "changeNickName",
            "root_Noti_Spin", "root_Noti_Shop", "root_Noti_Achievement", "root_Noti_leadboader", "root_Noti_Mission",
            "loadingScene", "panel_ReTime", "pnWin", "pnLose", "panelHint", "pnHint", "dailyReward",
            "imgLose", "imgLose_5", "imgLose_9", "imgLose_All", "rateGame", "winFXController", "winFX_Effect_Win_FireWork",
            "shopGameManager", "messengeWaiting", "obj_SliderBoosterInk", "imgDecreaseClock", "stars_0", "stars_1", "stars_2",
        };

        /// <summary>References a scene leaves empty because the code finds or makes them itself ("Component.field").</summary>
        public static readonly HashSet<string> LeftEmpty = new HashSet<string>
        {
            "GameManager.drawingManager", "GameManager.spriteSlicer2DController", "GameManager.levelCreate_Controller", "GameManager.level_Cut",
            "ShopManager.homeManager", "ShopManager.shopUIManager",
            "CharacterController.m_skeletonAnimation",
        };

        static T Dialog<T>(string name, Transform parent) where T : Component
        {
            // The DialogManager goes on the same object, and the dialog starts inactive.
            T dialog = Make<T>(name, parent);
            dialog.gameObject.AddComponent<DialogManager>();
            dialog.gameObject.SetActive(false);
            return dialog;
        }

        /// <summary>The settings dialog, its sliders and toggles calling it when they change.</summary>
        static SettingDialog Settings(Transform canvas)
        {
            SettingDialog s = Dialog<SettingDialog>("SettingDialog", canvas);
            s.sliderSound = Make<Slider>("sliderSound", s.transform);
            s.sliderMusic = Make<Slider>("sliderMusic", s.transform);
            s.tg_Sound = Make<Toggle>("tg_Sound", s.transform);
            s.tg_Music = Make<Toggle>("tg_Music", s.transform);
            s.toggleTutourial = Make<Toggle>("toggleTutourial", s.transform);
            // Each listener passes its own slider or calls the toggle's method, so a value set
            // through Player.Set runs the same handler a drag would.
            s.sliderSound.onValueChanged.AddListener(v => s.setSliderSound(s.sliderSound));
            s.sliderMusic.onValueChanged.AddListener(v => s.setSliderMusic(s.sliderMusic));
            s.tg_Sound.onValueChanged.AddListener(on => s.ToggleValueChanged_Sound());
            s.tg_Music.onValueChanged.AddListener(on => s.ToggleValueChanged_Music());
            s.toggleTutourial.onValueChanged.AddListener(on => s.ToggleTutorails());
            return s;
        }

        static TextCoinEmpty CoinLabel(string name, Transform parent)
        {
            Text label = Make<Text>(name, parent);
            label.gameObject.AddComponent<CointRunManager>();
            // The label's Text and its transform are kept together in one TextCoinEmpty entry,
            // which goes into the coin lists.
            return new TextCoinEmpty { txt_coin = label, transCoin = label.transform };
        }

        /// <summary>The managers each scene holds and the first one keeps (DontDestroyOnLoad), with the pets' animation sets.</summary>
        static void Managers()
        {
            RootManager root = Make<RootManager>("RootManager");
            root.listDataAnimCharacter_Dog = Animations("Dog");
            root.listDataAnimCharacter_Cat = Animations("Cat");
            // Reads Resources/DatabaseShop.json. If that file is missing, Assets.Data returns null
            // and SpinItems then fails on it.
            DatabaseShop shop = (DatabaseShop)Assets.Data(typeof(DatabaseShop));
            root.databaseShop = shop;
            // Two prefab lists: coin-priced skins from the SKIN tab, and every entry in the reward
            // tab.
            root.prefabSkin = SpinItems(shop, ShopManager.TYPE_TAB.SKIN);
            root.prefabFree = SpinItems(shop, ShopManager.TYPE_TAB.SKINFORREWARD);
            Engine.AssetScope++;
            // Made inside the asset scope, so this coin prefab is not an object of the scene.
            root.prefabCoin2 = Make<MoveManager>("prefabCoin2").gameObject;
            Engine.AssetScope--;
            Make<InappUnity>("InappUnity");
            Make<HandleFireBase>("HandleFireBase");
            Make<GPSManager>("GPSManager");
            // Six values for saleInapp.
            Make<AdsManager>("AdsManager").saleInapp = new[] { 0, 10, 10, 20, 20, 30 };
            Make<FacebookManager>("FacebookManager");
        }

        static ListDataAnimCharacter Animations(string pet)
        {
            // Two animation sets per pet. The state names end in 1 or 2, while the run animation
            // is shared. Each set has three per-world wins, for example "DogWin_World1" to
            // "DogWin_World3", which map to the enum values 0, 1 and 2.
            return new ListDataAnimCharacter
            {
                listAnimCharacters = Enumerable.Range(1, 2).Select(i => new AnimCharacterData
                {
                    animCharacter = new AnimCharacter { animIdle = "Idel" + i, animFear = "Fear" + i, animHope = "Hope" + i, animRun = "Run", animCry = "Cry" + i, animWin = "Win" + i },
                    animWin_World = Enumerable.Range(1, 3).Select(w => new AnimWinWorldMap { worldMap = (WorldMap)(w - 1), animWin = pet + "Win_World" + w }).ToList()
                }).ToList()
            };
        }

        /// <summary>The prefabs of the items the wheel and the bonuses give: one a catalogue skin of that tab.</summary>
        static List<ItemSpinEmpty> SpinItems(DatabaseShop shop, ShopManager.TYPE_TAB tab)
        {
            Engine.AssetScope++;
            // Reads as (tab matches and coinItem > 0) or (tab is SKINFORREWARD and the entry is in
            // it). So SKIN entries that cost 0 coins are dropped, while reward entries are all
            // kept.
            List<ItemSpinEmpty> items = shop.dataItemSkin.Where(d => d.typeObject == tab && d.coinItem > 0 || tab == ShopManager.TYPE_TAB.SKINFORREWARD && d.typeObject == tab).Select(d =>
            {
                ItemSpinEmpty item = Make<ItemSpinEmpty>("Item_" + d._chid_Skin);
                item.root_type = d.root_child_skin;
                item.type_shop = d._chid_Skin;
                item.dataItem = d;
                return item;
            }).ToList();
            Engine.AssetScope--;
            // Each prefab is filled on its own after the scope closes, so its placeholders come
            // only from its own tree.
            items.ForEach(i => Placeholders.FillAsset(i.gameObject));
            return items;
        }

        /// <summary>The prefabs of a pet's skins: one with a skeleton for each skin number.</summary>
        static T Skins<T>(int count) where T : ScriptableObject
        {
            // The skeleton prefabs are made as assets, each with a MeshRenderer and then a
            // SkeletonAnimation.
            T data = ScriptableObject.CreateInstance<T>();
            Engine.AssetScope++;
            List<GameObject> skins = Enumerable.Range(0, count).Select(i => Make<MeshRenderer>(typeof(T).Name + "_" + i).gameObject.AddComponent<SkeletonAnimation>().gameObject).ToList();
            Engine.AssetScope--;
            // Every T used here must have a public list_SkeletonObject field that takes a
            // List<GameObject>; otherwise GetField returns null and the call throws.
            typeof(T).GetField("list_SkeletonObject").SetValue(data, skins);
            return data;
        }

        static void Map()
        {
            Transform canvas = Common();
            Managers();
            UIMapManager map = Make<UIMapManager>("UIMapManager", canvas);
            // The map scene has a single coin label.
            map.txt_Coin = new List<TextCoinEmpty> { CoinLabel("Coins", map.transform) };
            map.setting = Settings(canvas);
        }

        /// <summary>The win panel's bonus: a skin, the bonus wheel, a gift and the lucky cards, one slot a showing.</summary>
        static HannelManager Bonus(Transform panel)
        {
            HannelManager bonus = Make<HannelManager>("Bonus", panel);
            // Four slots, in the order SKILL, SPIN, GIFT, LUCKY, each made as a child named after
            // its type.
            HannelManager.TYPE_HANNEL[] slots = { HannelManager.TYPE_HANNEL.SKILL, HannelManager.TYPE_HANNEL.SPIN, HannelManager.TYPE_HANNEL.GIFT, HannelManager.TYPE_HANNEL.LUCKY };
            bonus.emptiesHannel = slots.Select(t =>
            {
                HannelEmpty slot = Make<HannelEmpty>("Bonus_" + t, bonus.transform);
                slot.type = t;
                return slot;
            }).ToList();
            // The bonus wheel hangs under the win panel and, like every Wheel, starts inactive at
            // alpha 0.
            bonus.spinManager = Wheel("BonusWheel", panel);
            CardManager cards = Dialog<CardManager>("LuckyCards", panel);
            cards.dialogManager = cards.GetComponent<DialogManager>();
            cards.cardEmpties = Enumerable.Range(0, 5).Select(i => Make<CardEmpty>("Card_" + i, cards.transform)).ToArray();
            int[] values = { 50, 100, 150, 250, 500 };
            // Card types are enum values 1 to 5 and pay 50, 100, 150, 250 and 500 in that order.
            cards.cardData = values.Select((v, i) => new CardObject { type_card = (CardManager.TYPE_CARD)(i + 1), value = v }).ToList();
            bonus.LuckyObject = cards;
            return bonus;
        }

        /// <summary>A wheel of the play scene: a dialog (inactive) with its CanvasGroup at 0.</summary>
        static PlayWheelManager Wheel(string name, Transform parent)
        {
            PlayWheelManager wheel = Dialog<PlayWheelManager>(name, parent);
            // Dialog has already deactivated the wheel, so the CanvasGroup added here starts at
            // alpha 0 on an inactive object.
            wheel.gameObject.AddComponent<CanvasGroup>().alpha = 0;
            wheel.dialogManager = wheel.GetComponent<DialogManager>();
            // Sectors 0 to 3 pay 100, 500, 50 and 150, so no sector of this wheel is a gift.
            wheel.empties = Sectors(wheel.transform, 100, 500, 50, 150);
            return wheel;
        }

        static void Play(bool cut)
        {
            Transform canvas = Common();
            Managers();
            // CameraScreen is added to the camera that Common made, found through its MainCamera
            // tag.
            Camera.main.gameObject.AddComponent<CameraScreen>().camSize = new CameraSize { xDefault = 5 };
            Make<BGManager>("BGManager");
            CharacterManager pets = Make<CharacterManager>("CharacterManager");
            // Six skins each for cat and dog, five each for ball and cake.
            pets.m_CatSkeleton = Skins<CatSkeleton>(6);
            pets.m_DogSkeleton = Skins<DogSkeleton>(6);
            pets.m_BallSkeleton = Skins<BallSkeleton>(5);
            pets.m_CakeSkeleton = Skins<CakeSkeleton>(5);
            UIManager ui = canvas.gameObject.AddComponent<UIManager>();
            // txtCoin index 0 is this label; the labels added after the shop become indices 1, 2
            // and 3.
            ui.txtCoin = new List<TextCoinEmpty> { CoinLabel("Coins", canvas) };
            // The object is named pnWin, which Hidden lists, but it is made here and not by
            // Placeholders, so it stays active and is hidden by its CanvasGroup at alpha 0.
            WinnerManager winner = Make<WinnerManager>("pnWin", canvas);
            ui.canvasGroup_pnWin = winner.gameObject.AddComponent<CanvasGroup>();
            ui.canvasGroup_pnWin.alpha = 0;
            // UIManager and WinnerManager hold the same star effect.
            ui.starFxController_Win = winner.fxController = Make<StarFxController>("Stars", winner.transform);
            winner.hannelManager = Bonus(winner.transform);
            ui.loseManager = Make<LoseManager>("loseManager", canvas);
            // The lose panel counts from 10 and UIManager from 5.
            ui.loseManager.timeCountDown = 10;
            ui.timeCountDown = 5;
            if (cut)
            {
                SpriteSlicer2DController slicer = Make<SpriteSlicer2DController>("SpriteSlicer2DController");
                // These layer names match the ones the cut levels give the block ("Slice") and the
                // rope links ("Rope").
                slicer.layerMask = LayerMask.GetMask("Slice");
                slicer.layerMask_Rope = LayerMask.GetMask("Rope");
                slicer.layerMask_UI = LayerMask.GetMask("UI");
                // The path renderer is a child of the slicer.
                slicer.clone = Make<LineRenderer>("CutPath", slicer.transform).gameObject;
            }
            else
            {
                DrawingManager drawing = Make<DrawingManager>("DrawingManager");
                // The drawing manager carries its GameConst tag.
                drawing.tag = GameConst.tag_DrawingManager;
                Engine.AssetScope++;
                // The line prefab is made as an asset: a renderer 0.2 wide, a polygon collider and
                // a static body.
                Maker line = Make<Maker>("Line");
                line.lineRenderer = line.gameObject.AddComponent<LineRenderer>();
                line.lineRenderer.startWidth = 0.2f;
                line.m_polygonCollider2D = line.gameObject.AddComponent<PolygonCollider2D>();
                line.m_rigidbody2D = line.gameObject.AddComponent<Rigidbody2D>();
                line.m_rigidbody2D.bodyType = RigidbodyType2D.Static;
                Engine.AssetScope--;
                drawing.linePrefab = line.gameObject;
            }
            // Only the cut scene gets a line-cut prefab; the draw scene leaves it null.
            Make<GameManager>("GameManager").prefab_LineCut = cut ? LineCut() : null;
            // The win panel's shop: WinCanvasGroupController on the win panel, ShopUIManager beside it. The shop
            // and its wheel are hidden (alpha 0, no raycasts) until opened. The shop's wheel is not the bonus's:
            // ShowSpin does not activate it, so it is active, its dialog showing and hiding it by its CanvasGroup.
            ShopManager shop = Shop(canvas);
            // The win controller sits on the canvas next to UIManager and shares UIManager's win
            // CanvasGroup.
            WinCanvasGroupController win = canvas.gameObject.AddComponent<WinCanvasGroupController>();
            win.canvasGroup_win = ui.canvasGroup_pnWin;
            // UIManager and the win controller share the same imgWin and waiting-message objects.
            ui.imgWin = win.imgWin = Make<RectTransform>("imgWin", win.canvasGroup_win.transform);
            ui.messengeWaiting = win.messengerWaiting = Make<MessengWaiting>("MessengWaiting", canvas);
            // The shop's CanvasGroup is the one Shop created its ShopManager on.
            win.canvasRootShop = shop.GetComponent<CanvasGroup>();
            win.canvasRootShop.alpha = 0;
            win.canvasRootShop.blocksRaycasts = false;
            win.spin = Wheel("ShopWheel", canvas);
            win.canvasSpin = win.spin.GetComponent<CanvasGroup>();
            win.canvasSpin.blocksRaycasts = false;
            win.spin.dialogManager.typer = DialogManager.TYPER_DIALOG.NO_BACKGROUND;
            win.spin.dialogManager.isCanvasGroup = true;
            win.spin.dialogManager.Canvasdialog = win.canvasSpin;
            win.spin.gameObject.SetActive(true);
            win.comboDialog = Combo(canvas);
            shop.shopUIManager = win;
            // The coin labels in the order the code counts on them: 1 the wheels', 2 the shop's.
            ui.txtCoin.Add(CoinLabel("WheelCoins", canvas));
            ui.txtCoin.Add(CoinLabel("ShopCoins", shop.transform));
            // The win panel's label is index 3.
            ui.txtCoin.Add(CoinLabel("WinCoins", winner.transform));
            // A second component on the canvas, holding the same shop, wheel, combo and waiting
            // objects as the win controller.
            ShopUIManager shopUI = canvas.gameObject.AddComponent<ShopUIManager>();
            shopUI.canvasRootShop = win.canvasRootShop;
            shopUI.canvasSpin = win.canvasSpin;
            shopUI.spin = win.spin;
            shopUI.comboDialog = win.comboDialog;
            shopUI.messengerWaiting = win.messengerWaiting;
        }

        /// <summary>The shop canvas with its cards as the scene serializes them: gold packs and skins name their
        /// catalogue entry (ShopManager.Awake binds them), a booster card holds its own item.</summary>
        static ShopManager Shop(Transform canvas)
        {
            // Assets.Data makes a new instance on each call, so this shop works on its own copy of
            // the catalogue and not on the RootManager's.
            DatabaseShop data = (DatabaseShop)Assets.Data(typeof(DatabaseShop));
            // The CanvasGroup is made first and the ShopManager is added to its object, so callers
            // can get the group from the shop.
            ShopManager shop = Make<CanvasGroup>("Shop", canvas).gameObject.AddComponent<ShopManager>();
            shop.TableGold = Make<RectTransform>("TableGold", shop.transform);
            ScrollSnapShop skins = Make<ScrollSnapShop>("TableSkin", shop.transform);
            skins.content = Make<RectTransform>("content", skins.transform);
            shop.TableSkin = (RectTransform)skins.transform;
            shop.TableSkinForReward = Make<RectTransform>("TableSkinForReward", shop.transform);
            // One card per gold pack under TableGold. SKIN cards go under the scroll list's
            // content, and every other skin goes under TableSkinForReward.
            shop.dataInapp = data.dataGold.Select(d => Card(d, shop.TableGold)).ToArray();
            shop.dataSkin = data.dataItemSkin.Select(d => Card(d, d.typeObject == ShopManager.TYPE_TAB.SKIN ? skins.content : shop.TableSkinForReward)).ToArray();
            foreach (DataItemShop d in data.dataBooster)
            {
                // Booster cards sit directly under the shop and hold their own item.
                Card(d, shop.transform).itemShop = d;
            }
            // The slow-motion card is serialized on sale.
            data.dataBooster[1].saleValue = 20;
            data.dataBooster[1].coinItemNew = 120;
            return shop;
        }

        static ShopObject Card(DataItemShop d, Transform table)
        {
            // Each card is named "Shop_" plus its skin id and records its tab and item.
            ShopObject card = Make<ShopObject>("Shop_" + d._chid_Skin, table);
            card.root_type = d.typeObject;
            card.child_type = d._chid_Skin;
            return card;
        }

        /// <summary>The VIP combo dialog, offering the first three coin skins.</summary>
        static ComboManager Combo(Transform canvas)
        {
            ComboManager combo = Dialog<ComboManager>("ComboDialog", canvas);
            combo.dialogManaager = combo.GetComponent<DialogManager>();
            // Three empty slots, named ComboItem_1 to ComboItem_3.
            combo.comboEmpties = Enumerable.Range(1, 3).Select(i => Make<ComboEmpty>("ComboItem_" + i, combo.transform)).ToArray();
            // A fresh set of skin prefabs, separate from the RootManager's. If fewer than three
            // exist, the array holds fewer; if none exist, it is empty and ArraySizes grows it to
            // 3 placeholders.
            combo.perfabsPack03 = SpinItems((DatabaseShop)Assets.Data(typeof(DatabaseShop)), ShopManager.TYPE_TAB.SKIN).Take(3).ToArray();
            return combo;
        }

        /// <summary>The prefab of a cut's line, drawn from the pool: a two-point line.</summary>
        static LineCut_Controller LineCut()
        {
            Engine.AssetScope++;
            // The line-cut prefab is made as an asset: a renderer with two points.
            LineCut_Controller line = Make<LineCut_Controller>("LineCut");
            line.gameObject.AddComponent<LineRenderer>().positionCount = 2;
            Engine.AssetScope--;
            return line;
        }

        /// <summary>A wheel's six sectors: coins (0: the gift) at 0 to 3, the two skin slots at 4 and 5.</summary>
        static SpinEmpty[] Sectors(Transform wheel, params int[] coins)
        {
            return Enumerable.Range(0, 6).Select(i =>
            {
                SpinEmpty sector = Make<SpinEmpty>("Sector_" + i, wheel);
                sector.id = i;
                // With coins 100, 0, 50, 150 (the home wheel), sector 1 pays nothing and becomes
                // the gift, while sectors 4 and 5 always get 0 coins and ITEM.
                sector.coin = i < 4 ? coins[i] : 0;
                sector.type_spine = i >= 4 ? SpinEmpty.TYPE_SPIN.ITEM : sector.coin > 0 ? SpinEmpty.TYPE_SPIN.COIN : SpinEmpty.TYPE_SPIN.GIFT;
                return sector;
            }).ToArray();
        }

        /// <summary>The daily calendar's seven cells: coins, the pen on day 3, the cake on day 5, the pets' pack on day 7.</summary>
        static DailyObject[] Days(Transform dialog)
        {
            // Days 3, 5 and 7 pay no coins.
            int[] coins = { 100, 200, 0, 300, 0, 500, 0 };
            return Enumerable.Range(1, 7).Select(i =>
            {
                DailyObject day = Make<DailyObject>("Day_" + i, dialog);
                day.id = i;
                day.coin = coins[i - 1];
                // Day 3 gives PEN_05, day 5 gives PIE_02, and every other day gives NODE, day 7
                // included.
                day.type_item = i == 3 ? UserObject.SHOP_VALUE.PEN_05 : i == 5 ? UserObject.SHOP_VALUE.PIE_02 : UserObject.SHOP_VALUE.NODE;
                return day;
            }).ToArray();
        }

        static void Home()
        {
            Transform canvas = Common();
            Managers();
            Make<NotificationController>("NotificationController");
            UIHomeManager home = Make<UIHomeManager>("UIHomeManager", canvas);
            // The home's labels end up in the order Coins, ShopCoins, SpinCoins.
            home.textEmpties = new List<TextCoinEmpty> { CoinLabel("Coins", home.transform), CoinLabel("ShopCoins", home.transform) };
            ShopManager shop = Shop(canvas);
            // homeManager is set here. In the play scene, LeftEmpty keeps the shop's homeManager
            // null.
            shop.homeManager = home;
            home.canvasRootShop = shop.GetComponent<CanvasGroup>();
            home.cavasMission = Make<CanvasGroup>("Missions", canvas);
            home.cavasMission.gameObject.AddComponent<MissionManager>().missionEmpties =
                Enumerable.Range(1, 5).Select(i => Make<MissionEmpty>("Mission_" + i, home.cavasMission.transform)).ToList();
            for (int i = 0; i < 5; i++)
            {
                // Mission ids run from 1 to 5, following the order of the list.
                home.cavasMission.GetComponent<MissionManager>().missionEmpties[i].id = i + 1;
            }
            home.canvasSpin = Make<CanvasGroup>("Spin", canvas);
            home.spin = home.canvasSpin.gameObject.AddComponent<FortuneWheelManager>();
            // As the play scene's shop wheel: ShowSpin does not activate it, so its dialog shows and hides it by its CanvasGroup.
            DialogManager spinDialog = home.canvasSpin.gameObject.AddComponent<DialogManager>();
            spinDialog.typer = DialogManager.TYPER_DIALOG.NO_BACKGROUND;
            spinDialog.isCanvasGroup = true;
            spinDialog.Canvasdialog = home.canvasSpin;
            // Sectors 0 to 3 pay 100, 0, 50 and 150, so sector 1 is this wheel's gift.
            home.spin.empties = Sectors(home.spin.transform, 100, 0, 50, 150);
            home.textEmpties.Add(CoinLabel("SpinCoins", home.canvasSpin.transform));
            home.settingDialog = Settings(canvas).gameObject;
            home.setting = home.settingDialog.GetComponent<SettingDialog>();
            DailyManager daily = Dialog<DailyManager>("DailyBonus", canvas);
            daily.dialogManager = daily.GetComponent<DialogManager>();
            daily.claimObjects = Days(daily.transform);
            home.bonusDialog = daily.gameObject;
            // The rate and terms dialogs are plain inactive Canvas dialogs.
            home.rateGameDialog = Dialog<Canvas>("RateDialog", canvas).gameObject;
            home.comboDialog = Combo(canvas);
            home.teamsOfServies = Dialog<Canvas>("TermsDialog", canvas).gameObject;
            // The FPS counter is a Text label with an FPSCounter on it.
            Make<Text>("FPSCounter", canvas).gameObject.AddComponent<FPSCounter>();
            Tutorials(home, canvas);
        }

        /// <summary>The home's tutorials: the hand between the two mode buttons after the intro, and one step tutorial
        /// (the spin button, the shop button, then a skin in the shop's skin list, which the shop scrolls to).</summary>
        static void Tutorials(UIHomeManager home, Transform canvas)
        {
            home.centerHome = Make<RectTransform>("centerHome", home.transform);
            home.bottomHome = Make<RectTransform>("bottomHome", home.transform);
            // The two mode buttons are SkeletonGraphic objects under centerHome.
            RectTransform draw = (RectTransform)Make<SkeletonGraphic>("Mode_Draw", home.centerHome).transform;
            RectTransform cut = (RectTransform)Make<SkeletonGraphic>("Mode_Cut", home.centerHome).transform;
            home.tutorialAfterIntro = Make<TutorialAfterIntro>("TutorialAfterIntro", canvas);
            TutorialAfterIntro afterIntro = home.tutorialAfterIntro;
            // Both panels start inactive, and so does the whole tutorial.
            afterIntro.pnTutorial_Parent = Panel("pnTutorial_Parent", afterIntro.transform, false);
            afterIntro.objHand = Panel("Hand", afterIntro.transform, false);
            afterIntro.obj_Mode_Draw = draw;
            afterIntro.obj_Mode_Cut = cut;
            afterIntro.tutorialElement_Draw = Step(draw.gameObject, afterIntro.pnTutorial_Parent);
            afterIntro.tutorialElement_Cut = Step(cut.gameObject, afterIntro.pnTutorial_Parent);
            afterIntro.gameObject.SetActive(false);

            ShopManager shop = home.canvasRootShop.GetComponent<ShopManager>();
            ScrollSnapShop list = shop.TableSkin.GetComponent<ScrollSnapShop>();
            // The catalogue must hold a skin card for CAT_02; First throws if there is none.
            ShopObject skin = shop.dataSkin.First(c => c.child_type == UserObject.SHOP_VALUE.CAT_02);

            home.tutorialManager = Make<TutorialManager>("TutorialManager", canvas);
            TutorialManager steps = home.tutorialManager;
            // isDone starts true.
            steps.isDone = true;
            steps.pnTutorial_Parent = Panel("pnTutorial_Parent", steps.transform, false);
            steps.objHand = Panel("Hand", steps.transform, false);
            // A hidden copy of the skin list on the overlay, which the shop step scrolls in step
            // with the real list.
            ScrollSnapShop copy = Make<ScrollSnapShop>("TableSkin_Tutorial", steps.pnTutorial_Parent.transform);
            copy.content = Make<RectTransform>("content", copy.transform);
            copy.gameObject.SetActive(false);
            // The spin button's step points at the button's free-spin badge instead while a free spin is saved.
            home.root_Noti_Spin = Panel("root_Noti_Spin", home.bottomHome, false);
            // Its step shows the free-spin badge, which starts inactive under bottomHome.
            TutorialElement spinButton = Step(Make<Button>("btn_Spin", home.bottomHome).gameObject, steps.pnTutorial_Parent);
            spinButton.isSpineCheck = true;
            spinButton.objChilNew = home.root_Noti_Spin;
            TutorialElement shopButton = Step(Make<Button>("btn_Shop", home.bottomHome).gameObject, steps.pnTutorial_Parent);
            shopButton.isWait = true;
            // The shop step waits 1 second and scrolls the copy to page 1.
            shopButton.timeWait = 1;
            shopButton.hasScroll = true;
            shopButton.tutorialScroll = new TutorialScroll { numberPager = 1, listParents_Tutorial = new List<GameObject> { copy.gameObject }, myScrollSnapShop_Par = list, myScrollSnapShop_Tut = copy };
            // The skin step lifts the CAT_02 card onto the copy's content, and it is the last
            // step.
            TutorialElement skinStep = Step(skin.gameObject, copy.content.gameObject);
            skinStep.listParents_Tutorial.Add(copy.gameObject);
            skinStep.isLastStep = true;
            // One tutorial for level 1 in every mode, with the three steps in order: spin, shop,
            // skin. It is tied to the CAT_02 skin of the CAT root.
            steps.listTutorialController_Draw = new List<TutorialController>
            {
                new TutorialController { idTutorial = 1, level = 1, typeMode = UtilsGame.TYPE_MODE.ALL, isCheckUse = true, root_item = UserObject.ROOT_SHOP_VALUE.CAT, child_type = UserObject.SHOP_VALUE.CAT_02, tutorialList = new List<TutorialElement> { spinButton, shopButton, skinStep } }
            };
            steps.gameObject.SetActive(false);
        }

        /// <summary>A tutorial step that lifts the object from where it sits onto the tutorial's overlay.</summary>
        static TutorialElement Step(GameObject target, GameObject overlay)
        {
            // objParent records the target's current parent, so the target must not be a root
            // object; called on a root object, this throws.
            return new TutorialElement { objChil = target, objParent = target.transform.parent.gameObject, objParent_Tutorial = overlay, listParents_Tutorial = new List<GameObject>() };
        }
    }
}

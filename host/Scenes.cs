// The scene stand-ins: each builds one scene's objects with the project's components, as the editor's scene would
// hold them. What a scene leaves empty is filled by Placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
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
            HashSet<GameObject> before = new HashSet<GameObject>(Engine.LiveObjects());
            switch (name)
            {
                case "ScreenIntro":
                    Intro();
                    break;
                case "ScreenHome":
                    Home();
                    break;
                default:
                    return false;
            }
            Placeholders.Fill(Engine.LiveObjects().Where(g => !before.Contains(g)).ToList());
            return true;
        }

        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        static GameObject Panel(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Make<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>The objects every scene has: the camera, and the sound and music players (kept across scenes).</summary>
        static Transform Common()
        {
            Camera cam = Make<Camera>("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            SoundManager sound = Make<SoundManager>("SoundManager");
            sound._SoundSource = new[] { Make<AudioSource>("SoundSource_0", sound.transform), Make<AudioSource>("SoundSource_1", sound.transform) };
            string[] clips = { "CLICK", "COIN", "REWARD_COIN", "SPIN_ROTATE", "GAME_OVER", "STAR", "LEVEL_COMPLETE", "CAT", "PAGE_LEVEL", "FireWork_0", "FireWork_1", "FireWork_2", "CUT", "DOG", "STARTGAME", "DROP" };
            sound._ClipSound = clips.Select(c => new AudioClip { name = c }).ToArray();
            MusicManager music = Make<MusicManager>("MusicManager");
            music._MusicSource = Make<AudioSource>("MusicSource", music.transform);
            music._MusicSource.clip = new AudioClip { name = "music" };
            music._MusicSource.loop = true;
            return Make<Canvas>("Canvas").transform;
        }

        static void Intro()
        {
            Transform canvas = Common();
            IntroManager intro = Make<IntroManager>("IntroManager", canvas);
            intro.root_Intro = intro.gameObject.AddComponent<CanvasGroup>();
            intro.mPage = Enumerable.Range(1, 3).Select(i => Make<Image>("Page_" + i, intro.transform)).ToArray();
            foreach (Image page in intro.mPage)
            {
                page.sprite = new Sprite { name = page.name };
            }
            intro.btn_next = Make<Button>("Next", intro.transform);
            intro.btn_skip = Make<Button>("Skip", intro.transform);
            intro.loadingScene = Make<CanvasGroup>("Loading", canvas);
            intro.loadingScene.alpha = 0;
        }

        /// <summary>Game objects the scenes keep hidden until the game shows them (dialogs, badges, overlays), by field name.</summary>
        public static readonly HashSet<string> Hidden = new HashSet<string>
        {
            "rateGameDialog", "settingDialog", "bonusDialog", "teamsOfServies", "loadingGame", "changeNickName",
            "root_Noti_Spin", "root_Noti_Shop", "root_Noti_Achievement", "root_Noti_leadboader", "root_Noti_Mission",
        };

        static T Dialog<T>(string name, Transform parent) where T : Component
        {
            T dialog = Make<T>(name, parent);
            dialog.gameObject.AddComponent<DialogManager>();
            dialog.gameObject.SetActive(false);
            return dialog;
        }

        static TextCoinEmpty CoinLabel(string name, Transform parent)
        {
            Text label = Label(name, parent);
            label.gameObject.AddComponent<CointRunManager>();
            return new TextCoinEmpty { txt_coin = label, transCoin = label.transform };
        }

        static void Home()
        {
            Transform canvas = Common();
            Make<RootManager>("RootManager");
            Make<InappUnity>("InappUnity");
            Make<HandleFireBase>("HandleFireBase");
            Make<NotificationController>("NotificationController");
            Make<GPSManager>("GPSManager");
            Make<AdsManager>("AdsManager");
            Make<FacebookManager>("FacebookManager");
            UIHomeManager home = Make<UIHomeManager>("UIHomeManager", canvas);
            home.textEmpties = new List<TextCoinEmpty> { CoinLabel("Coins", home.transform), CoinLabel("ShopCoins", home.transform) };
            home.canvasRootShop = Make<CanvasGroup>("Shop", canvas);
            home.canvasRootShop.gameObject.AddComponent<ShopManager>();
            home.cavasMission = Make<CanvasGroup>("Missions", canvas);
            home.cavasMission.gameObject.AddComponent<MissionManager>().missionEmpties =
                Enumerable.Range(1, 5).Select(i => Make<MissionEmpty>("Mission_" + i, home.cavasMission.transform)).ToList();
            for (int i = 0; i < 5; i++)
            {
                home.cavasMission.GetComponent<MissionManager>().missionEmpties[i].id = i + 1;
            }
            home.canvasSpin = Make<CanvasGroup>("Spin", canvas);
            home.spin = home.canvasSpin.gameObject.AddComponent<FortuneWheelManager>();
            home.canvasSpin.gameObject.AddComponent<DialogManager>();
            home.settingDialog = Dialog<SettingDialog>("SettingDialog", canvas).gameObject;
            home.setting = home.settingDialog.GetComponent<SettingDialog>();
            home.bonusDialog = Dialog<DailyManager>("DailyBonus", canvas).gameObject;
            home.rateGameDialog = Dialog<Canvas>("RateDialog", canvas).gameObject;
            home.comboDialog = Dialog<ComboManager>("ComboDialog", canvas);
            home.teamsOfServies = Panel("TermsDialog", canvas, false);
            Make<Text>("FPSCounter", canvas).gameObject.AddComponent<FPSCounter>();
        }
    }
}

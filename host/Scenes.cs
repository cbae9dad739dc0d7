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

        static void Home()
        {
            Common();
        }
    }
}

// The scenes, built in code as the engine would load them, and the small helpers that build
// objects: names, children, tags and the public fields that the scripts read. Art is blank.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public static bool Build(string name)
        {
            switch (name)
            {
                case "LaunchGame":
                    return true;
                case "GuideGame":
                    Shop();
                    return true;
                default:
                    return Stages.Build(name);
            }
        }

        public static GameObject Make(string name, Component parent = null, float x = 0, float y = 0, string tag = null)
        {
            var go = new GameObject(name);
            if (tag != null) go.tag = tag;
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

        public static Text Label(string name, Component parent, string text = "")
        {
            Text label = Add<Text>(Make(name, parent));
            label.text = text;
            return label;
        }

        public static Sprite Art(string name) => new Sprite { name = name };

        public static Sprite[] Arts(string name, int count)
        {
            var arts = new Sprite[count];
            for (int i = 0; i < count; i++) arts[i] = Art(name + i);
            return arts;
        }

        public static AudioClip Clip(string name) => new AudioClip { name = name };

        public static AudioSource Audio(GameObject go, string theme)
        {
            AudioSource source = Add<AudioSource>(go);
            source.clip = theme == null ? null : Clip(theme);
            if (theme != null) source.Play();
            return source;
        }

        // The weapon shop: GuideController with its labels, the weapon pictures, the reward button,
        // the alert panel, and the sound settings with their three sliders.
        static void Shop()
        {
            GameObject canvas = Make("Canvas");
            GameObject view = Make("GuideView", canvas.transform);
            GuideController guide = Add<GuideController>(view);
            guide.m_LevelController = Add<LevelController>(view);
            guide.m_LabelLevel = Label("LabelLevel", view.transform);
            guide.m_LabelCash = Label("LabelCash", view.transform);
            guide.m_LabelBullet = Label("LabelBullet", view.transform);
            guide.m_LabelPrice = Label("LabelPrice", view.transform);
            guide.m_LabelBought = Label("LabelBought", view.transform, "0");
            guide.m_ImageBullet = Add<Image>(Make("ImageBullet", view.transform));
            guide.m_BulletFig = new[] { Art("WeaponS"), Art("WeaponL"), Art("WeaponF"), Art("WeaponM"), Art("WeaponR") };
            guide.buttonReward = Add<Button>(Make("ButtonReward", view.transform));

            GameObject alert = Make("PanelAlert", canvas.transform);
            Add<AlertBoxController>(alert).m_LabelAlert = Label("LabelAlert", alert.transform, "NOT ENOUGH CASH");
            alert.SetActive(false);
            guide.m_PanelAlert = alert;

            GameObject sound = Make("SoundSettings", canvas.transform);
            SoundSettings settings = Add<SoundSettings>(sound);
            settings.m_MusicAudio = Audio(sound, "MenuTheme");
            settings.m_ButtonPress = Clip("ButtonPress");
            foreach (string slider in new[] { "Master", "SFX", "Music" })
                Add<Slider>(Make(slider + "Slider", sound.transform)).value = PlayerPrefs.GetFloat(slider, 1f);
            guide.m_SoundSettings = settings;
        }
    }
}

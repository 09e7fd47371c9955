// The scenes, built in code as the engine would load them, and the small helpers that build
// objects: names, children, tags and the public fields that the scripts read. Art is blank.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        static readonly List<GameObject> s_Made = new List<GameObject>();

        // The named scene's builder, or null where there is no such scene.
        public static System.Action Build(string name)
        {
            System.Action scene = name == "GuideGame" ? Shop : name == "LaunchGame" ? () => { } : Stages.Build(name);
            if (scene == null) return null;
            return () =>
            {
                s_Made.Clear();
                scene();
                foreach (MonoBehaviour c in s_Made.SelectMany(g => g.GetComponents<MonoBehaviour>()))
                    BlankArt(c);
            };
        }

        // Blank art and sound for every sprite and clip field that the scene left empty.
        static void BlankArt(MonoBehaviour c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                string name = f.Name.Replace("m_", "");
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(Sprite)) f.SetValue(c, Art(name));
                else if (f.FieldType == typeof(Sprite[])) f.SetValue(c, Arts(name, 3));
                else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Clip(name));
            }
        }

        // Sets a private field that the engine would fill from the scene's saved values.
        public static void Serialized(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        public static GameObject Make(string name, Object parent = null, float x = 0, float y = 0, string tag = null)
        {
            var go = new GameObject(name);
            s_Made.Add(go);
            if (tag != null) go.tag = tag;
            if (parent != null) go.transform.parent = Owner(parent).transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        // The game object itself, or the one a component is on.
        public static GameObject Owner(Object o) => o is GameObject g ? g : ((Component)o).gameObject;

        public static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

        public static Text Label(string name, Object parent, string text = "")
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
        // the alert panel, and the sound settings.
        static void Shop()
        {
            GameObject canvas = Make("Canvas");
            GameObject view = Make("GuideView", canvas);
            GuideController guide = Add<GuideController>(view);
            guide.m_LevelController = Add<LevelController>(view);
            guide.m_LabelLevel = Label("LabelLevel", view);
            guide.m_LabelCash = Label("LabelCash", view);
            guide.m_LabelBullet = Label("LabelBullet", view);
            guide.m_LabelPrice = Label("LabelPrice", view);
            guide.m_LabelBought = Label("LabelBought", view, "0");
            guide.m_ImageBullet = Add<Image>(Make("ImageBullet", view));
            guide.m_BulletFig = new[] { Art("WeaponS"), Art("WeaponL"), Art("WeaponF"), Art("WeaponM"), Art("WeaponR") };
            guide.buttonReward = Add<Button>(Make("ButtonReward", view));

            GameObject alert = Make("PanelAlert", canvas);
            Add<AlertBoxController>(alert).m_LabelAlert = Label("LabelAlert", alert, "NOT ENOUGH CASH");
            alert.SetActive(false);
            guide.m_PanelAlert = alert;

            GameObject sound = Make("SoundSettings", canvas);
            SoundSettings settings = Add<SoundSettings>(sound);
            settings.m_MusicAudio = Audio(sound, "MenuTheme");
            settings.m_ButtonPress = Clip("ButtonPress");
            guide.m_SoundSettings = settings;
        }
    }
}

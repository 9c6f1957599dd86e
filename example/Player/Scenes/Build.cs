using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What a scene file holds, made in code: objects, their components and serialised fields,
    /// with blank placeholders for art.
    /// </summary>
    public static class Build
    {
        public const float TouchTime = 0.2f;
        public const float PanelTime = 0.3f;

        public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent) go.transform.SetParent(parent.transform, false);
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject go = GameObject.Prefab(name);
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

        /// <summary>Sets a serialised field, private ones too, as the scene file would.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null) { info.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static Text Text(string name, GameObject parent, string text)
        {
            Text label = Obj(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Button(string name, GameObject parent, Action click)
        {
            Button button = Obj(name, parent).AddComponent<Button>();
            button.onClick.AddListener(() => click());
            return button;
        }

        /// <summary>An InterfacePanel: its show_panel and hide_panel clips end in ShowAnimEnd and HideAnimEnd.</summary>
        public static InterfacePanel Panel(string name, GameObject parent, bool shown = false)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<CanvasGroup>().alpha = shown ? 1f : 0f;
            Clips(go, "show_panel", "ShowAnimEnd", "hide_panel", "HideAnimEnd");
            return go.AddComponent<InterfacePanel>();
        }

        /// <summary>A panel whose message Text comes second after a title when titled (the scripts read Texts by index).</summary>
        public static InterfacePanel MessagePanel(string name, GameObject parent, bool titled = true)
        {
            InterfacePanel panel = Panel(name, parent);
            if (titled) Text(name + "_title", panel.gameObject, "");
            Text(name + "_text", panel.gameObject, "");
            return panel;
        }

        /// <summary>An InterfaceButton: a click plays its touch clip, which ends in TouchAnimEnd.</summary>
        public static InterfaceButton UIButton(string name, GameObject parent, Interface.Buttons type, int parameter = 0)
        {
            GameObject go = Obj(name, parent);
            Clips(go, "touch_button_1", "TouchAnimEnd", "touch_button_2", "TouchAnimEnd", "touch_button_3", "TouchAnimEnd");
            InterfaceButton button = go.AddComponent<InterfaceButton>();
            button.buttonType = type;
            button.parameter = parameter;
            go.AddComponent<Button>().onClick.AddListener(button.Click);
            return button;
        }

        /// <summary>An Animator on unscaled time whose clips (name, message pairs) each end in their message.</summary>
        public static Animator Clips(GameObject go, params string[] clipsAndMessages)
        {
            Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            for (int i = 0; i + 1 < clipsAndMessages.Length; i += 2)
            {
                animator.AddClip(clipsAndMessages[i], clipsAndMessages[i].StartsWith("touch") ? TouchTime : PanelTime, clipsAndMessages[i + 1]);
            }
            return animator;
        }
    }
}

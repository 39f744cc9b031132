// Stand-in for Unity's art, audio and UI components: nothing is drawn or heard, the host prints them.
using System.Collections.Generic;

namespace UnityEngine {
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        public readonly List<string> played = new();
        /// <summary>
        /// Play and PlayOneShot only record clip names for the printout and no audio plays, unlike
        /// Unity.
        /// </summary>
        public void Play() => played.Add(clip.name + (loop ? " (loop)" : ""));
        public void PlayOneShot(AudioClip once) => played.Add(once.name);
        internal override string Describe() => played.Count == 0 ? "" : " played " + string.Join(", ", played);
    }

    public class Animator : Behaviour {
        public string state;
        public void Play(string stateName) => state = stateName;
        internal override string Describe() => enabled ? " animator " + state : "";
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
        internal override string Describe() => color.a == 1f ? "" : " alpha " + F(color.a);
    }

    public class Image : Graphic {
        public Sprite sprite;
        internal override string Describe() => " image " + sprite?.name + base.Describe();
    }

    public class Text : Graphic {
        public string text = "";
        internal override string Describe() => " text \"" + text.Replace("\n", " / ") + "\"" + base.Describe();
    }

    public class Button : Behaviour {
        public bool interactable = true;
        internal override string Describe() => interactable ? " button" : " button (off)";
    }
}

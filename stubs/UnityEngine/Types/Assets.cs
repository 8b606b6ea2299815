// Stand-in for Unity's Sprite, Material, Mesh, AudioClip, RuntimeAnimatorController, AnimationClip and AnimationEvent
// (UnityEngine): plain asset objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
        }
    }

    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
        // Seconds of (silent) sound; a loader may set the real length.
        public float length { get; set; } = 1f;
    }

    // What the Animator stand-in plays, as a prefab's data gives it (Unity builds it in the editor): the clips, each
    // played by the state of its name; the state an enabled Animator starts in; and the state that an integer
    // parameter's value enters, as the controller's transitions would, e.g. "transitions": [["Status", 1, "Jump1"]].
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
        internal string defaultState;
        internal Transition[] transitions = new Transition[0];

        internal struct Transition
        {
            public string parameter;
            public int value;
            public string state;
        }

        internal AnimationClip Clip(string state)
        {
            return System.Array.Find(animationClips, c => c.name == state);
        }

        internal string StateFor(string parameter, int value)
        {
            foreach (Transition t in transitions)
                if (t.parameter == parameter && t.value == value) return t.state;
            return null;
        }
    }

    public class AnimationClip : Object
    {
        // In time order.
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }
}

// Stand-in for Unity's Sprite, Material, Mesh, AudioClip and RuntimeAnimatorController (UnityEngine): plain asset objects.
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

    public class RuntimeAnimatorController : Object
    {
    }
}

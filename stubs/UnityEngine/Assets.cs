// Stand-in for the engine's shared asset and camera types (textures, sprites, materials, Camera).
// Modules that give them more behaviour add it in partial class files of their own.
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public partial class Texture2D : Texture { }

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        /// <summary>A blank placeholder sprite with a name, for the host.</summary>
        public static Sprite Placeholder(string name) => new Sprite { name = name };
    }

    public partial class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; CopyFrom(source); }
        partial void CopyFrom(Material source);
    }

    public partial class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
            => Engine.AllObjects(false).Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>())
                .FirstOrDefault(c => c != null && c.enabled);
    }
}

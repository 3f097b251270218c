// Stand-in for the game engine: materials, render textures, animators, sound and particles, all
// plain (no rendering, animation or sound); the UI image and text; the console is the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Shader
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        public Material(string name) => this.name = name;
        public void SetColor(int nameID, Color value) => properties[nameID] = value;
        public Color GetColor(string name) => (Color)properties[Shader.PropertyToID(name)];
        public void SetTexture(string name, Texture value) => properties[Shader.PropertyToID(name)] = value;
        public Texture GetTexture(string name) => (Texture)properties[Shader.PropertyToID(name)];
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum RenderTextureFormat { Default }

    public class RenderTexture : Texture
    {
        /// <summary>What the image went through: the camera, then each material and pass.</summary>
        public string content = "";

        public RenderTexture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Records the chain of material names and passes in the destination's content instead of
        /// drawing, unlike Unity, which renders the source through the material into the
        /// destination.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) =>
            dest.content = ((RenderTexture)source).content + " > " + mat.name + (pass < 0 ? "" : ":" + pass);
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        public void Stop() { }
    }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Animations
{
    internal class AnimationsNamespace { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        private string _text;

        public string text
        {
            get => _text;
            set
            {
                _text = value;
                // Each change of text is also printed to the console, which the TextMesh Pro class
                // does not do.
                System.Console.WriteLine(name + ": " + value);
            }
        }
    }
}

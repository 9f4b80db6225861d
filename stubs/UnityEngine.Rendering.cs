// Stand-in for Unity's rendering and scene components (Camera, Renderer, MeshRenderer, Texture,
// Texture2D, RenderTexture, GUI, CanvasGroup, Animator, AudioSource). Not Unity: nothing is drawn;
// each draws notes what it would draw, written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>
        /// The first enabled camera on an active object tagged "MainCamera".
        /// </summary>
        public static Camera main => Host.Components<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>
        /// Stand-in only: the renderers that the last Render drew.
        /// </summary>
        public List<Renderer> Drawn { get; } = new List<Renderer>();

        public void Render()
        {
            Host.Send(gameObject, "OnPreCull");
            Drawn.Clear();
            Drawn.AddRange(Host.Components<Renderer>().Where(r => r.enabled));
            if (targetTexture != null)
            {
                Array.Fill(targetTexture.pixels, backgroundColor);
            }
            Host.Send(gameObject, "OnPostRender");
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        internal readonly Color[] pixels;

        public Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height) : base(width, height)
        {
        }

        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void Apply()
        {
        }

        /// <summary>
        /// Copies the source rect of RenderTexture.active to (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < source.height; y++)
            {
                for (int x = 0; x < source.width; x++)
                {
                    SetPixel(destX + x, destY + y, from.pixels[((int)source.y + y) * from.width + (int)source.x + x]);
                }
            }
        }
    }

    public static class GUI
    {
        /// <summary>
        /// Stand-in only: each DrawTexture of the frame's OnGUI pass.
        /// </summary>
        public static List<(Rect position, Texture image)> Drawn { get; } = new List<(Rect, Texture)>();

        public static void DrawTexture(Rect position, Texture image) => Drawn.Add((position, image));
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}

// Stand-in for Unity's rendering: cameras, lights, renderers, materials, textures and the
// screen and quality settings hold the values the code sets; nothing is drawn.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float depth;
        public float farClipPlane = 1000f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float[] layerCullDistances = new float[32];
        public Matrix4x4 projectionMatrix;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.gameObject.CompareTag("MainCamera"))
                        return cam;
                }
                return null;
            }
        }

        public void ResetWorldToCameraMatrix()
        {
        }

        public void ResetProjectionMatrix()
        {
            // This stub leaves an all-zero matrix, where Unity goes back to the projection it
            // builds from the camera's field of view, aspect and clip planes.
            projectionMatrix = new Matrix4x4();
        }
    }

    public class Light : Behaviour
    {
    }

    // Unity's internal halo component, found only by name: GetComponent("Halo").
    internal sealed class Halo : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material current;
        int instanceOf;

        // As in Unity, a renderer's material is its own copy, made on first use (a blank one
        // when none was given, as art is a placeholder here); a clone makes its own again.
        public Material material
        {
            get
            {
                if (current == null)
                    current = new Material();
                else if (instanceOf != GetInstanceID())
                    current = new Material(current);
                instanceOf = GetInstanceID();
                return current;
            }
            set
            {
                current = value;
                instanceOf = GetInstanceID();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
    }

    public class Material : Object
    {
        readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            textures = new Dictionary<int, Texture>(source.textures);
            floats = new Dictionary<int, float>(source.floats);
        }

        public Texture GetTexture(string name)
        {
            Texture texture;
            textures.TryGetValue(Shader.PropertyToID(name), out texture);
            return texture;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[Shader.PropertyToID(name)] = value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = ids.Count + 1;
                ids[name] = id;
            }
            return id;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Font : Object
    {
    }

    public sealed class RenderSettings : Object
    {
        public static Material skybox;
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color fogColor = Color.gray;
        public static float fogDensity = 0.01f;
    }

    public sealed class QualitySettings : Object
    {
        /// <summary>
        /// The four names and the starting level 2 are fixed in this stub; Unity reads both from
        /// the project's quality settings.
        /// </summary>
        static readonly string[] levelNames = { "Low", "Medium", "High", "Ultra" };
        static int level = 2;

        public static int vSyncCount = 1;

        public static string[] names
        {
            get { return (string[])levelNames.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, levelNames.Length - 1);
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Width and height start at a fixed 1920 by 1080 here, whatever the host's display; Unity
        /// reports the real screen or window.
        /// </summary>
        static int screenWidth = 1920;
        static int screenHeight = 1080;

        public static bool fullScreen = true;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        /// <summary>
        /// The new size shows at once here and the refresh rate is ignored; Unity applies a
        /// resolution switch only when the current frame is finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            screenWidth = width;
            screenHeight = height;
            fullScreen = fullscreen;
        }
    }

    public sealed class GL
    {
        public static bool invertCulling;
    }

    public class Cursor
    {
        public static bool visible = true;
    }

    public sealed class SystemInfo
    {
        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    public static class ScreenCapture
    {
        // Nothing is drawn, so there is no picture to save.
        public static void CaptureScreenshot(string filename)
        {
        }
    }

    public sealed class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

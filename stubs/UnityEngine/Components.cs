// Plain stand-in for Unity's built-in components and their namespaces: 2D physics, camera,
// sprites, animator, audio, UI, TextMesh Pro, the event system and scene management. Art and sound
// are blank named placeholders; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
        }

        // Screen units are world units here.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    // Keeps its parameters; plays nothing.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            // A trigger stays true until something sets it false, since no transitions exist here
            // to consume it as Unity's would.
            parameters[name] = true;
        }

        // For the host's show command.
        public IEnumerable<string> TrueParameters
        {
            get { return parameters.Where(p => p.Value).Select(p => p.Key); }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // From the box at the position plus offset (scale is ignored); 0 on or inside it.
        internal float Distance(Vector2 point)
        {
            Vector2 centre = (Vector2)transform.position + offset;
            float dx = Math.Max(Math.Abs(point.x - centre.x) - size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - centre.y) - size.y / 2, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Boxes that only touch at an edge count as overlapping, and scale and rotation are
        /// ignored, where Unity uses the scaled, rotated shape.
        /// </summary>
        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = (Vector2)transform.position + offset;
            Vector2 b = (Vector2)other.transform.position + other.offset;
            return Math.Abs(a.x - b.x) <= (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) <= (size.y + other.size.y) / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> Colliders()
        {
            return Engine.components.OfType<Collider2D>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy);
        }

        // With a zero direction: the collider holding the point, the smallest z first, then the
        // one made last.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is never read, so even a nonzero one finds only a collider holding the
            // origin, unlike Unity, which casts along it.
            Collider2D hit = Colliders().Where(c => c.Distance(origin) == 0).Reverse().OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius).ToArray();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public Color color = Color.white;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                listeners.ForEach(call => call());
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        void Awake()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(g => g.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        // Takes effect at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.sceneIndex < 0 ? "" : Engine.scenes[Engine.sceneIndex].name, buildIndex = Engine.sceneIndex };
        }
    }
}

namespace UnityEngine.Rendering
{
    // Only a using names this namespace.
    internal static class Unused
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}

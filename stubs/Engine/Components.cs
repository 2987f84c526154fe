// Stand-in for UnityEngine's drawing, sound and camera components: plain components holding values, no renderer.
using System.Linq;

namespace UnityEngine {
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class SpriteMask : Renderer {
        public Sprite sprite { get; set; }
    }

    public class TrailRenderer : Renderer {
        public float widthMultiplier { get; set; } = 1f;
    }

    public class Camera : Behaviour {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Any enabled camera on an active object, unlike Unity, which needs the MainCamera tag.
        /// </summary>
        public static Camera main => EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public class AudioSource : Behaviour {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Plays nothing, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class CanvasGroup : Component {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class Gizmos {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

// A plain stand-in for the Unity engine, not the real one: the built-in components, assets and
// attributes that the game's scripts use. There is no renderer: sprites, clips and animations
// are blank placeholders, and an AudioSource only records what it played.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Moved each frame by its velocity; there is no gravity and nothing pushes back.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force) => velocity += force / mass;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    /// <summary>
    /// What the receiver touched: the other object's collider and object.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;

        internal Collision2D(Collider2D other) { collider = other; }
    }

    /// <summary>
    /// An orthographic camera over a screen of pixelWidth by pixelHeight; orthographicSize is half
    /// the height it sees in world units.
    /// </summary>
    public class Camera : MonoBehaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1600;
        public int pixelHeight = 900;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>();

        float UnitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (screen.x - pixelWidth / 2f) * UnitsPerPixel, eye.y + (screen.y - pixelHeight / 2f) * UnitsPerPixel, eye.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 eye = transform.position;
            return new Vector3(pixelWidth / 2f + (world.x - eye.x) / UnitsPerPixel, pixelHeight / 2f + (world.y - eye.y) / UnitsPerPixel, world.z - eye.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() => Host.clipsPlayed.Add(clip?.name);
    }

    public class Animation : Component { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake()
        {
            current = this;
        }

        /// <summary>
        /// True when the host says the pointer is over a UI element.
        /// </summary>
        public bool IsPointerOverGameObject() => Input.pointerOverUI;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Only here so that the namespace exists: the scripts name it, and call nothing in it.
    /// </summary>
    public class Image : MonoBehaviour { }
}

// Stands in for the Unity engine's objects and components (UnityEngine): only the members src/ calls.
// GameObjects live in the loaded scene; GetComponent makes the asked-for component on first ask, in place of
// what a scene or prefab would hold. Every object's transform is a RectTransform, so UI and world objects share one kind.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>Takes a GameObject out of the scene; null does nothing.</summary>
        public static void Destroy(Object obj)
        {
            SceneManager.objects.Remove(obj as GameObject);
        }

        /// <summary>Copies a GameObject template into the scene as "name(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject;
            var clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = source.transform.position;
            clone.transform.rotation = source.transform.rotation;
            clone.transform.localScale = source.transform.localScale;
            return clone as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Instantiate(original);
            (clone as GameObject).transform.position = position;
            (clone as GameObject).transform.rotation = rotation;
            return clone;
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)GetComponent(typeof(RectTransform));
            SceneManager.objects.Add(this);
        }

        public Transform transform { get; }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            var found = GetExisting(type);
            if (found == null)
            {
                found = (Component)Activator.CreateInstance(type);
                found.gameObject = this;
                components.Add(found);
            }
            return found;
        }

        /// <summary>The component of that type the object holds, without making one.</summary>
        internal Component GetExisting(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>The first active object in the scene with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return SceneManager.objects.FirstOrDefault(x => x.name == name && x.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        internal Transform parent { get; private set; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent = parent;
        }

        /// <summary>Turns by the Euler angles in degrees, about the object's own axes.</summary>
        public void Rotate(Vector3 eulers)
        {
            rotation = Quaternion.Multiply(rotation, Quaternion.Euler(eulers));
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    /// <summary>An orthographic camera looking along +z; screen pixels count from the bottom left.</summary>
    public class Camera : Component
    {
        internal float orthographicSize { get; set; } = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            var eye = transform.position;
            return new Vector3(
                eye.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                eye.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            var eye = transform.position;
            return new Vector3(
                Screen.width / 2f + (position.x - eye.x) * pixelsPerUnit,
                Screen.height / 2f + (position.y - eye.y) * pixelsPerUnit,
                position.z - eye.z);
        }
    }

    public class Canvas : Component
    {
    }

    public class Sprite : Object
    {
        /// <summary>Sized by its pixels at 100 a world unit.</summary>
        internal Sprite(string name, int width, int height)
        {
            this.name = name;
            bounds = new Bounds(new Vector3(width / 100f, height / 100f, 0f));
        }

        public Bounds bounds { get; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>The sprite's box scaled by the object.</summary>
        public Bounds bounds
        {
            get
            {
                var size = sprite == null ? Vector3.zero : sprite.bounds.size;
                var scale = transform.localScale;
                return new Bounds(
                    new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)));
            }
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing aloud; it notes what it plays.</summary>
    public class AudioSource : Component
    {
        /// <summary>The names of the one-shot clips played, in order, until the player reads them.</summary>
        internal static readonly List<string> oneShots = new List<string>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShots.Add(clip.name);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; }
        public Color color { get; set; } = Color.white;
    }
}

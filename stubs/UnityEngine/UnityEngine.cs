// A stand-in for the Unity engine, which no registry serves and which can't run here: only the
// types and members that src/ and the host example call. Nothing is rendered, simulated or heard:
// the physics values, the input, the screen and the time are plain state that the host sets.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            this.AddComponent(typeof(Transform));
        }

        public Transform transform => (Transform)this.GetComponent(typeof(Transform));

        public Renderer renderer => (Renderer)this.GetComponent(typeof(Renderer));

        public Component AddComponent(System.Type type)
        {
            Component component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public Component GetComponent(System.Type type)
        {
            return this.components.Find(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => this.gameObject.transform;

        public Rigidbody rigidbody => (Rigidbody)this.GetComponent(typeof(Rigidbody));

        public AudioSource audio => (AudioSource)this.GetComponent(typeof(AudioSource));

        public Component GetComponent(System.Type type)
        {
            return this.gameObject.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine through to its end at once: a WaitForSeconds doesn't wait.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    public class Transform : Component
    {
        public Quaternion rotation = new Quaternion { w = 1f };
        public Vector3 localEulerAngles;

        /// <summary>
        /// Adds to localEulerAngles and leaves rotation unchanged, whereas Unity turns the whole
        /// rotation.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            this.localEulerAngles = new Vector3(this.localEulerAngles.x + xAngle, this.localEulerAngles.y + yAngle, this.localEulerAngles.z + zAngle);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 centerOfMass;
        public Vector3 velocity;
    }

    public class WheelCollider : Component
    {
        public float rpm;
        public float radius;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Only stored here. Unity plays the clip when the source awakes, but this stub never
        /// starts it.
        /// </summary>
        public bool playOnAwake = true;
        public bool loop;
        private float heldVolume = 1f;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get => this.heldVolume;
            set => this.heldVolume = Mathf.Clamp(value, 0f, 1f);
        }

        public void Play()
        {
            this.isPlaying = true;
        }

        public void Stop()
        {
            this.isPlaying = false;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Camera : Behaviour
    {
        public static Camera mainCamera;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        // Its place on the screen in pixels from the bottom-left.
        public Rect pixelInset;

        /// <summary>
        /// Returns pixelInset alone, whereas Unity also places the texture by its transform's
        /// position.
        /// </summary>
        public Rect GetScreenRect()
        {
            return this.pixelInset;
        }

        public bool HitTest(Vector3 screenPosition)
        {
            return this.pixelInset.Contains(new Vector2(screenPosition.x, screenPosition.y));
        }
    }

    public static class GUI
    {
        public static Matrix4x4 matrix;

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        // This frame's input, set by the host.
        public static Touch[] touches = new Touch[0];
        public static bool mouseButtonDown;
        public static Vector3 mousePosition;
        public static HashSet<string> buttonsHeld = new HashSet<string>();
        public static bool multiTouchEnabled;

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Gives false for every button but 0, unlike Unity, which also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return (button == 0) && mouseButtonDown;
        }

        public static bool GetButton(string buttonName)
        {
            return buttonsHeld.Contains(buttonName);
        }
    }

    public static class Application
    {
        public static int loadedLevel;
        // Tells the host to build loadedLevel after this frame.
        public static bool loadAsked;

        /// <summary>
        /// Sets loadedLevel at once, while Unity keeps reporting the current level until the load
        /// happens at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            loadAsked = true;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Values live only in memory for the process, unlike Unity, which saves them between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)System.Math.Sqrt((this.x * this.x) + (this.y * this.y) + (this.z * this.z));
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }

    public struct Matrix4x4
    {
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            return (point.x >= this.x) && (point.x < this.x + this.width) && (point.y >= this.y) && (point.y < this.y + this.height);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static float Round(float f)
        {
            return (float)System.Math.Round(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            return System.Math.Min(System.Math.Max(value, min), max);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + ((b - a) * Clamp(t, 0f, 1f));
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (System.Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + (System.Math.Sign(target - current) * maxDelta);
        }

        public static float Atan2(float y, float x)
        {
            return (float)System.Math.Atan2(y, x);
        }
    }
}

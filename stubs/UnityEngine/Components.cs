// Stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI, UnityEngine.Events):
// colliders, audio, particles, renderers and the UI. No device is behind them: audio and
// particles log or time what they play. Not Unity's code: written from what src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // Compares the world-space bounds of the two rotated boxes.
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.TransformPoint(center), b = other.transform.TransformPoint(other.center);
            Vector3 ea = Extents(), eb = other.Extents();
            return MathF.Abs(a.x - b.x) < ea.x + eb.x && MathF.Abs(a.y - b.y) < ea.y + eb.y && MathF.Abs(a.z - b.z) < ea.z + eb.z;
        }
        Vector3 Extents()
        {
            Quaternion r = transform.rotation;
            Vector3 x = r * new Vector3(size.x / 2, 0, 0), y = r * new Vector3(0, size.y / 2, 0), z = r * new Vector3(0, 0, size.z / 2);
            return new Vector3(MathF.Abs(x.x) + MathF.Abs(y.x) + MathF.Abs(z.x), MathF.Abs(x.y) + MathF.Abs(y.y) + MathF.Abs(z.y), MathF.Abs(x.z) + MathF.Abs(y.z) + MathF.Abs(z.z));
        }
    }

    public class Rigidbody : Component { }

    public class Collision
    {
        public readonly Collider collider;
        public Collision(Collider collider) => this.collider = collider;
        public Transform transform => collider.transform;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Debug.Log(name + " plays " + clip?.name);
        public void PlayOneShot(AudioClip c) => Debug.Log(name + " plays " + c?.name);
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool emitting = true;
        float playedAt = float.NegativeInfinity;

        public void Play() => playedAt = Time.time;
        // A burst emits for one second of game time after Play.
        public bool isEmitting => Time.time - playedAt < 1;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) => this.system = system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        /// <summary>
        /// Only indexes 0 and 1 exist, with no positionCount to change; Unity's LineRenderer has a
        /// settable positionCount.
        /// </summary>
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax;
        /// <summary>
        /// Here anchoredPosition is just localPosition's x and y; in Unity it is measured from the
        /// anchor reference point, so the two differ whenever the anchors are away from the
        /// parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ForEach(c => c());
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}

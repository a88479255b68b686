// Stand-in for the Unity engine's built-in components and assets (not the engine): they keep what is set
// on them; no physics, animation, sound or rendering is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public enum RigidbodyConstraints
    {
        None,
        FreezeRotation
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Force mode is ignored and impulses ignore mass here; Unity divides an impulse by
            // mass and applies Force over the physics step.
            if (mode == ForceMode.Impulse) velocity = velocity + force;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out object value) ? (float)value : 0;
        }
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { }

        public void Play() { }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Bounds bounds;
        Material own;

        public Material material
        {
            get { return own ?? (own = new Material()); }
        }
    }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

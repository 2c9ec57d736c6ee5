// Stand-in for the Unity engine's built-in components: renderers, audio, animator and 2D physics
// (a plain body: gravity, velocity, forces and frozen axes; contacts come from the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
    }

    /// <summary>Keeps clip, volume and loop, and the names of what it played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public List<string> played = new List<string>();

        public void Play()
        {
            if (clip) played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip) played.Add(clip.name);
        }
    }

    /// <summary>A trigger enters its state for 0.5 s, then the default state returns.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        double until;

        public void SetTrigger(string name)
        {
            state = name;
            until = StandIn.time + 0.5;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(StandIn.time < until ? state : "");
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    /// <summary>Velocity and position, in step with the transform; gravity -9.81 x gravityScale; mass 1.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public RigidbodyConstraints2D constraints { get; set; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force) => velocity = velocity + force * Time.fixedDeltaTime;

        internal void Simulate(float dt)
        {
            Vector2 v = velocity + new Vector2(0, -9.81f * gravityScale * dt);
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            velocity = v;
            position = position + v * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) { gameObject = other; }
    }
}

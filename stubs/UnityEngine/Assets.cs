// Stand-in for the game engine's assets and parts: sprites and clips are named placeholders, an
// AudioSource prints the clip it plays, a BoxCollider only says whether clicks reach its object, and
// a Rigidbody2D takes forces without a physics engine behind it.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + (clip ? clip.name : "(no clip)"));
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody2D : Component
    {
        /// <summary>No physics is simulated: the push is taken and nothing moves.</summary>
        public void AddForce(Vector2 force) { }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

// Stand-in for the Unity engine's built-in components: camera, sprites, colliders and audio.
// Nothing is drawn or heard; the audio source keeps what it plays so the host can show it.
using System.Collections.Generic;

namespace UnityEngine
{
    // Orthographic: orthographicSize world units from the centre to the top edge.
    public class Camera : Behaviour
    {
        public float orthographicSize = 4.8f;
        float PixelsPerUnit => Screen.height / 2f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) * PixelsPerUnit + Screen.width / 2f, (position.y - centre.y) * PixelsPerUnit + Screen.height / 2f, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit + centre.x, (position.y - Screen.height / 2f) / PixelsPerUnit + centre.y, position.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class BoxCollider : Behaviour
    {
    }

    // A box of size.x by size.y world units centred on its object.
    public class Collider2D : Behaviour
    {
        public Vector3 size = Vector3.one;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            played.Add(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }
}

// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use. Nothing is
// drawn or heard; each keeps the state that Unity would show or play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        // The trigger most recently set, for a host to read.
        public string lastTrigger;

        public void SetTrigger(string name)
        {
            m_parameters[name] = true;
            lastTrigger = name;
        }

        public void SetBool(string name, bool value)
        {
            m_parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            m_parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object v;
            return m_parameters.TryGetValue(name, out v) && (bool)v;
        }

        public int GetInteger(string name)
        {
            object v;
            return m_parameters.TryGetValue(name, out v) ? (int)v : 0;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        bool m_playing;
        bool m_paused;

        // The clip most recently played over the source, for a host to read.
        public AudioClip lastOneShot;

        public bool isPlaying
        {
            get { return m_playing; }
        }

        public void Play()
        {
            m_playing = clip != null;
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
        }

        // Pause keeps the place in the clip; UnPause goes on only from a pause.
        public void Pause()
        {
            m_paused = m_playing;
            m_playing = false;
        }

        public void UnPause()
        {
            m_playing = m_playing || m_paused;
            m_paused = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            lastOneShot = clip;
        }
    }

    // An orthographic camera on a 1920x1080 screen.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5.4f;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * pixelWidth / pixelHeight;
            return new Vector3((d.x / halfWidth + 1) * pixelWidth / 2, (d.y / halfHeight + 1) * pixelHeight / 2, d.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text;
    }
}

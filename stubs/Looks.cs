// Stand-in for the Unity engine's looks, camera, animation and audio (the engine cannot be had here).
// Nothing is drawn or heard: colours and states are kept, and what plays is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colours, texts and flags are kept as plain fields and nothing is drawn or heard. Unlike
    /// Unity, Animator.Play only logs the state and schedules the end event given to AddClip, and
    /// AudioSource.Play only logs the clip.
    /// </summary>
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                // This returns the first enabled camera on an active object, whatever its tag.
                // Unity instead returns the first enabled camera tagged MainCamera.
                foreach (Object o in FindObjectsOfType(typeof(Camera))) return (Camera)o;
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + p.x / (p.z * t * aspect) / 2, 0.5f + p.y / (p.z * t) / 2, p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, (float length, string endEvent)> clips = new Dictionary<string, (float, string)>();
        int played;

        public float speed = 1;
        public string state;

        // Stand-in only: a state's length and the method its end event calls on the object's scripts.
        public void AddClip(string stateName, float length, string endEvent)
        {
            clips[stateName] = (length, endEvent);
        }

        public void Play(string stateName)
        {
            state = stateName;
            int id = ++played;
            Debug.Log("anim " + name + " " + stateName);
            if (!clips.TryGetValue(stateName, out var clip) || speed <= 0) return;
            Engine.schedule(this, clip.length / speed, () =>
            {
                if (id == played && gameObject.activeInHierarchy) Engine.message(gameObject, clip.endEvent);
            }, false);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        float started = -1;

        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get { return clip != null && started >= 0 && (loop || Time.time < started + clip.length); } }

        public void Play()
        {
            started = Time.time;
            Debug.Log((loop ? "music " : "sound ") + (clip != null ? clip.name : "(none)"));
        }
    }

    namespace UI
    {
        public class Image : Behaviour
        {
            public Color color = Color.white;
        }

        public class Text : Behaviour
        {
            public string text = string.Empty;
            public Color color = Color.white;
        }

        public class Button : Behaviour
        {
            public bool interactable = true;
        }
    }

    namespace EventSystems
    {
        public interface IEventSystemHandler { }
    }
}

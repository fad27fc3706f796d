// Stand-in for the Unity engine: cameras, sound, effects, inspector attributes and UI. Nothing is
// drawn; a sound that plays writes one line naming its clip, standing in for the speaker.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The active, enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        /// <summary>Screen (0, 0) is the camera's centre; one screen unit is one world unit.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public void Play() => Console.WriteLine("Sound: " + clip?.name);
    }

    public class Animator : Behaviour
    {
    }

    public class TrailRenderer : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>On an active object, enabled and interactable.</summary>
        public bool clickable => isActiveAndEnabled && interactable;

        /// <summary>The player's click, which does nothing unless the button is clickable.</summary>
        public bool Click()
        {
            bool clicked = clickable;
            if (clicked)
                onClick.Invoke();
            return clicked;
        }

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    Engine.Guard(call.Method.Name, () => { call(); return null; });
            }
        }
    }
}

// A plain stand-in for the Unity engine, not the engine itself: sprites, animators, sound, the audio mixer,
// events and the UI keep their state, so that the host can show it and the tests can read it; nothing is drawn
// or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
	}

	public class SpriteRenderer : Behaviour
	{
		public bool flipX;
		public Material material { get; } = new Material();
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public class StateMachineBehaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Debug.Log($"{name} plays {clip.name}");
	}

	public class Canvas : Behaviour { }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> exposed;
		/// <summary>A mixer with these exposed parameters, each at 0 dB.</summary>
		public AudioMixer(params string[] exposedParameters) => exposed = exposedParameters.ToDictionary(p => p, p => 0f);
		public bool SetFloat(string name, float value)
		{
			if (!exposed.ContainsKey(name)) return false;
			exposed[name] = value;
			return true;
		}
		public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		Action calls;
		public void AddListener(Action call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}

	public class UnityEvent<T0>
	{
		Action<T0> calls;
		public void Invoke(T0 arg) => calls?.Invoke(arg);
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new();
	}

	public class Toggle : Selectable
	{
		bool on;
		public ToggleGroup group;
		/// <summary>Turning a toggle of a group on turns the others of its group off.</summary>
		public bool isOn
		{
			get => on;
			set
			{
				on = value;
				if (value && group != null)
					foreach (var t in Engine.All<Toggle>().Where(t => t != this && t.group == group)) t.on = false;
			}
		}
	}

	public class ToggleGroup : Behaviour
	{
		public IEnumerable<Toggle> ActiveToggles() => Engine.All<Toggle>().Where(t => t.group == this && t.isOn);
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}

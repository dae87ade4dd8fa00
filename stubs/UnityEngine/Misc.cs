// Stand-in for the game engine (UnityEngine): curves, animator, audio, screen, application and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
		public float time { get; set; }
		public float value { get; set; }
	}

	// Straight lines between keys (sorted by time), held flat before the first and after the last.
	public class AnimationCurve
	{
		Keyframe[] k = new Keyframe[0];
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys
		{
			get => (Keyframe[])k.Clone();
			set { k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); }
		}
		public float Evaluate(float t)
		{
			if (k.Length == 0) return 0;
			if (t <= k[0].time) return k[0].value;
			for (int i = 1; i < k.Length; i++)
				if (t < k[i].time)
				{
					Keyframe a = k[i - 1], b = k[i];
					return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
				}
			return k[k.Length - 1].value;
		}
	}

	// Records what is played instead of animating anything.
	public class Animator : Behaviour
	{
		List<string> states = new List<string>();
		List<float> weights = new List<float>();

		public void Play(string stateName) => Play(stateName, 0, 0);
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (layer < 0) layer = 0; // -1 means the default layer
			while (states.Count <= layer) states.Add("");
			states[layer] = stateName ?? "";
		}
		public void SetLayerWeight(int layer, float weight)
		{
			while (weights.Count <= layer) weights.Add(weights.Count == 0 ? 1 : 0);
			weights[layer] = weight;
		}
		public float GetLayerWeight(int layer) => layer < weights.Count ? weights[layer] : layer == 0 ? 1 : 0;
		// Stand-in read-back: the state last played on a layer, or empty.
		public string GetState(int layer) => layer >= 0 && layer < states.Count ? states[layer] : "";
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		// No audio device here: nothing is played.
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string identifier => "com.standin.game";
	}

	// Log lines go to standard error (standard output is left to the program).
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message ?? "Null");
		public static void LogError(object message) => Console.Error.WriteLine(message ?? "Null");
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}

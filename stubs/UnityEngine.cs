// Stand-in for the Unity engine, its UI package and DOTween, which can't be had here: only what the
// scripts, the example and the tests use. PlayerLoop.Frame plays the engine's frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only null gives false in this stub; Unity also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) => o is not null;
	}

	public class GameObject : Object
	{
		public bool active = true;
		public Transform transform;

		public GameObject()
		{
			transform = new Transform { gameObject = this };
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			if (component is MonoBehaviour behaviour)
			{
				PlayerLoop.Add(behaviour);
			}
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localEulerAngles;
		// Nothing has a parent here, so local and world positions are one.
		public Vector3 localPosition { get => position; set => position = value; }
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.Run(routine);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Mesh
	{
		Vector3[] points = new Vector3[0];
		public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
		public int vertexCount => points.Length;

		// Normals are the renderer's, and there is none here.
		public void RecalculateNormals()
		{
		}
	}

	public class ParticleSystem : Component
	{
		public float time;
		public bool isPlaying;

		public void Play()
		{
			if (gameObject.active)
			{
				isPlaying = true;
			}
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Animator : Component
	{
		public string trigger;

		public void SetTrigger(string name)
		{
			trigger = name;
		}
	}

	public class Sprite : Object
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeSinceLevelLoad;
	}

	public static class PlayerLoop
	{
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
		// Each waiting coroutine with the time it resumes at; NaN waits for the end of the frame.
		static List<(IEnumerator routine, float resumeAt)> waiting = new List<(IEnumerator, float)>();

		internal static void Add(MonoBehaviour behaviour)
		{
			behaviours.Add(behaviour);
			unstarted.Add(behaviour);
		}

		internal static void Run(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				waiting.Add((routine, routine.Current is WaitForSeconds wait ? Time.timeSinceLevelLoad + wait.seconds : float.NaN));
			}
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			MonoBehaviour[] starting = unstarted.ToArray();
			unstarted.Clear();
			Send(starting, "Start");
			// Start and Update go to every registered behaviour, even on an inactive GameObject,
			// which Unity would skip.
			Send(behaviours.ToArray(), "Update");
			Resume(w => w.resumeAt <= Time.timeSinceLevelLoad);
			Send(behaviours.ToArray(), "LateUpdate");
			Resume(w => float.IsNaN(w.resumeAt));
		}

		static void Send(MonoBehaviour[] receivers, string message)
		{
			foreach (MonoBehaviour behaviour in receivers)
			{
				behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
			}
		}

		static void Resume(Predicate<(IEnumerator routine, float resumeAt)> due)
		{
			List<(IEnumerator routine, float resumeAt)> ready = waiting.FindAll(due);
			waiting.RemoveAll(due);
			foreach ((IEnumerator routine, float resumeAt) in ready)
			{
				Run(routine);
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude => MathF.Sqrt(x * x + y * y);
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Rad2Deg = 180 / PI;

		public static float Sin(float f) => MathF.Sin(f);
		public static float Atan(float f) => MathF.Atan(f);

		// 2D gradient noise: a pseudo-random unit gradient at each whole-number point, blended
		// smoothly across each cell; scaled so that it stays within 0..1.
		public static float PerlinNoise(float x, float y)
		{
			// This gives different values from Unity's PerlinNoise for the same input.
			int i = (int)MathF.Floor(x), j = (int)MathF.Floor(y);
			float u = x - i, v = y - j;
			float su = Fade(u);
			float bottom = Lerp(Gradient(i, j, u, v), Gradient(i + 1, j, u - 1, v), su);
			float top = Lerp(Gradient(i, j + 1, u, v - 1), Gradient(i + 1, j + 1, u - 1, v - 1), su);
			return Lerp(bottom, top, Fade(v)) * MathF.Sqrt(0.5f) + 0.5f;
		}

		static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

		static float Lerp(float a, float b, float t) => a + (b - a) * t;

		static float Gradient(int i, int j, float dx, float dy)
		{
			uint h = (uint)(i * 73856093 ^ j * 19349663);
			h = (h ^ (h >> 13)) * 0x5bd1e995;
			float angle = (h ^ (h >> 15)) * (2 * PI / 4294967296f);
			return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		/// <summary>
		/// A plain field here; Unity's Slider clamps value to its min and max.
		/// </summary>
		public float value;
		public float maxValue;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}
}

namespace DG.Tweening
{
}

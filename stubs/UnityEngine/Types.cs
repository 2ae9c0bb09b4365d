// Stand-in for the Unity engine's value types, rendering, audio and UI text: only the members that
// the game's scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public static float Floor (float f) => (float)Math.Floor (f);
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		/// <summary>
		/// min inclusive, max exclusive.
		/// </summary>
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);
		public int sortingOrder;
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Play makes isPlaying true until Stop; each PlayOneShot is recorded in Engine.OneShots.
	/// </summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale)
		{
			Engine.OneShots.Add (clip);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class InputField : Component
	{
		public string text = "";
	}
}

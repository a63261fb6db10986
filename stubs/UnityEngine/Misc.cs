// Stand-in for Unity's engine: audio (logged), the web request and random numbers.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			Debug.Log("PlayOneShot " + (clip == null ? "null" : clip.name) + " " + volumeScale);
		}
	}

	// No network: the request completes by itself a few frames after it is made.
	public class WWW
	{
		const int frames = 5;
		readonly int startFrame;

		public WWW(string url)
		{
			this.url = url;
			startFrame = Time.frameCount;
		}

		public string url { get; private set; }
		public float progress { get { return Mathf.Clamp01((Time.frameCount - startFrame) / (float)frames); } }
		public bool isDone { get { return Time.frameCount - startFrame >= frames; } }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		static int seedValue;

		public static int seed
		{
			get { return seedValue; }
			set { seedValue = value; random = new System.Random(value); }
		}

		public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}

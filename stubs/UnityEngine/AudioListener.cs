// Stand-in for UnityEngine.AudioListener: sound is not output; the global volume and pause only keep their values.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		static float s_Volume = 1f;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = value; }
		}

		public static bool pause { get; set; }

		public static void GetOutputData(float[] samples, int channel)
		{
			if (samples != null)
				System.Array.Clear(samples, 0, samples.Length);
		}
	}
}

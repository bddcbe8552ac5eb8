// Stand-in for UnityEngine.Light and LightType: nothing is lit; a light keeps its settings.
namespace UnityEngine
{
	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3
	}

	public class Light : Behaviour
	{
		public Light()
		{
			type = LightType.Point;
			color = Color.white;
			intensity = 1f;
			range = 10f;
			spotAngle = 30f;
			cullingMask = -1;
		}

		public LightType type { get; set; }
		public Color color { get; set; }
		public float intensity { get; set; }
		public float range { get; set; }
		public float spotAngle { get; set; }
		public int cullingMask { get; set; }
		public float shadowStrength { get; set; } = 1f;
	}
}

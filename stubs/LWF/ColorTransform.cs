// Stand-in for the LWF runtime's ColorTransform: a colour multiplier and an added colour for a
// movie. Nothing is drawn; the values are kept.
namespace LWF
{
	public class ColorTransform
	{
		public float multiRed;
		public float multiGreen;
		public float multiBlue;
		public float multiAlpha;
		public float addRed;
		public float addGreen;
		public float addBlue;
		public float addAlpha;

		public ColorTransform(float mr, float mg, float mb, float ma, float ar, float ag, float ab, float aa)
		{
			multiRed = mr;
			multiGreen = mg;
			multiBlue = mb;
			multiAlpha = ma;
			addRed = ar;
			addGreen = ag;
			addBlue = ab;
			addAlpha = aa;
		}
	}
}

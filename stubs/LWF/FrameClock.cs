// Stand-in piece of the LWF runtime (namespace LWF.Internal, which the game imports): turns the
// seconds a movie is run for into whole frames, keeping the remainder for the next call.
namespace LWF.Internal
{
	public class FrameClock
	{
		private readonly float tick;
		private float pending;

		public FrameClock(float tick)
		{
			this.tick = tick;
		}

		public void Reset()
		{
			pending = 0f;
		}

		// Frames that dt seconds complete. A step of exactly n ticks gives n frames despite float
		// rounding.
		public int Take(float dt)
		{
			if (dt <= 0f)
			{
				return 0;
			}
			pending += dt;
			int frames = (int)System.Math.Floor(pending / tick + 0.001f);
			pending -= frames * tick;
			if (pending < 0f)
			{
				pending = 0f;
			}
			return frames;
		}
	}
}

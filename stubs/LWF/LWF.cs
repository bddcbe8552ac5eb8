// Stand-in for the LWF runtime's LWF class (one loaded animation). No animation data is read, so
// nothing is drawn; it holds the root movie, whose frames advance by the time the host's frames
// pass to it (one frame per tick).
namespace LWF
{
	public class LWF
	{
		// Frame rate assumed for every animation, since none is loaded.
		public const float FrameRate = 30f;

		private readonly Movie root;
		private float height;

		public LWF()
		{
			root = new Movie(this);
		}

		// Seconds per frame.
		public float tick
		{
			get { return 1f / FrameRate; }
		}

		public Movie rootMovie
		{
			get { return root; }
		}

		// Scales the animation to the given height; nothing is drawn, the height is kept.
		public void FitForHeight(int stageHeight)
		{
			height = stageHeight;
		}

		// Runs the animation for dt seconds.
		internal void Exec(float dt)
		{
			root.Advance(dt);
		}
	}
}

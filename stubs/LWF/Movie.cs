// Stand-in for the LWF runtime's Movie: a timeline that is played, stopped and sent to frames
// (numbered from 1). With no animation data its frames are only numbers: any frame the game names
// (from its own clip tables) is taken as it is, and while playing the movie moves one frame on per
// tick of the time it is given. Its length when played whole is a fixed stand-in count.
using LWF.Internal;

namespace LWF
{
	public class Movie
	{
		// Length reported for the whole movie: one second at the assumed frame rate.
		public const int StandInFrameCount = 30;

		private readonly FrameClock clock;
		private int frame = 1;
		private bool isPlaying = true;
		private ColorTransform colorTransform;

		internal Movie(LWF owner)
		{
			clock = new FrameClock(owner.tick);
		}

		public int currentFrame
		{
			get { return frame; }
		}

		public bool playing
		{
			get { return isPlaying; }
		}

		public int totalFrames
		{
			get { return StandInFrameCount; }
		}

		public void GotoFrame(int frameNo)
		{
			frame = frameNo < 1 ? 1 : frameNo;
			clock.Reset();
		}

		public void GotoAndPlay(int frameNo)
		{
			GotoFrame(frameNo);
			isPlaying = true;
		}

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void SetColorTransform(ColorTransform c)
		{
			colorTransform = c;
		}

		internal void Advance(float dt)
		{
			if (!isPlaying)
			{
				return;
			}
			frame += clock.Take(dt);
		}
	}
}

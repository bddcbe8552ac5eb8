// Stand-in for the Vungle ads SDK's AdFinishedEventArgs: whether the ad was watched to the end.
public class AdFinishedEventArgs
{
	internal AdFinishedEventArgs(bool isCompletedView)
	{
		IsCompletedView = isCompletedView;
	}

	public bool IsCompletedView { get; private set; }
}

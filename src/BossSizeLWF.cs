/// <summary>
/// Boss sheet sizes: Normal 1024, Small 512, Tiny 256.
/// </summary>
public enum BossSizeLWF
{
	Normal,
	Small,
	Tiny
}

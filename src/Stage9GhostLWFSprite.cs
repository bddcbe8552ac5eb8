/// <summary>
/// A distinct LWFSprite type with no added members, held by the ghost painting.
/// </summary>
public class Stage9GhostLWFSprite : LWFSprite
{
}

/// <summary>
/// An LWF sprite type that adds nothing to LWFSprite.
/// </summary>
public class FinisherInputLWFSprite : LWFSprite
{
}

/// <summary>
/// No member is named in the code. A member's name is the clip name loaded from
/// Audio/AmbientSounds/.
/// </summary>
public enum AmbientEnum
{
}

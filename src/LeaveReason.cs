/// <summary>
/// No member is named in the code.
/// </summary>
public enum LeaveReason
{
}

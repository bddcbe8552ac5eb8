// Stand-in for EZ GUI's ControlCopyFlags flags enum. The game only names the type (in an equality
// comparer) and uses none of its values.
[System.Flags]
public enum ControlCopyFlags
{
}

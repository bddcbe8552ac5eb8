// Stand-in for EZ GUI's EZDragDropEvent enum. The game only names the type (in an equality
// comparer) and uses none of its values.
public enum EZDragDropEvent
{
}

// Stand-in for 2D Toolkit's tk2dUIToggleControl: a toggle button with its own on/off look; all it is used for comes from tk2dUIToggleButton.
public class tk2dUIToggleControl : tk2dUIToggleButton
{
}

// Stand-in for 2D Toolkit's tk2dSprite: the plain sprite component (all it is used for lives on tk2dBaseSprite).
public class tk2dSprite : tk2dBaseSprite
{
}

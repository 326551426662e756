// Stand-in for 2D Toolkit's tk2dSprite: a plain component that keeps its values.
public class tk2dSprite : tk2dBaseSprite
{
}

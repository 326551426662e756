// Stand-in for the MoPub Unity SDK's MoPubBase: only its AdPosition enum is used.
public class MoPubBase
{
	public enum AdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }
}

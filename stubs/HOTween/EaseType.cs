// Stand-in for HOTween's EaseType: the eases the game names (the stand-in tweens all run linearly).
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseOutSine,
		EaseOutQuad,
		EaseOutElastic,
		EaseOutBounce
	}
}

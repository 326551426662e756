// Stand-in for HOTween's Core.TweenDelegate: holds the callback delegate of tweens and sequences.
namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

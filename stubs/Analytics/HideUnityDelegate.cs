// Stand-in for the Facebook SDK's HideUnityDelegate: called when the SDK shows or hides the game.
namespace Facebook.Unity
{
	public delegate void HideUnityDelegate(bool isUnityShown);
}

// Stand-in for Unity's UnityEngine.UI namespace: only imported by the game, nothing in it is used.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour { }
}

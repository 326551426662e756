// Stand-in for Unity's KeyCode: the keys the game and the start use.
namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }
}

// Stand-in for Unity's TextAsset: a text file loaded by Resources.Load.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}
}

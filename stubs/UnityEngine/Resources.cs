// Stand-in for Unity's Resources: text assets from Assets/Resources/<name>.txt; scenes and prefabs as blank placeholders (see Placeholders).
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine("Assets", "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}

		public static T Load<T>(string path) where T : Object =>
			typeof(T) == typeof(GameObject) ? (T)(Object)Placeholders.Template(path) : Load(path) as T;
	}
}

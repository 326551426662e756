// Stand-in for Unity's ScriptableObject: a data asset object.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}
}

// Stand-in for Unity's SerializeField attribute: marks a private field as authored (serialized) data.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

// Stand-in for the Unity engine: HideInInspector, keeps a field out of the inspector.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class HideInInspector : Attribute
	{
	}
}

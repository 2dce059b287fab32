// Stand-in for the Unity engine: ExecuteInEditMode, lets a script run in the editor (no effect here).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}

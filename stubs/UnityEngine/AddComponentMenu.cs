// Stand-in for the Unity engine: AddComponentMenu, where a script appears in the editor's menu.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public readonly string componentMenu;

		public AddComponentMenu(string menuName)
		{
			componentMenu = menuName;
		}
	}
}

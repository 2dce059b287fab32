// Stand-in for the Unity engine: Renderer, what draws an object (its material only).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_material;

		// The object's own material, made on first use.
		public Material material
		{
			get
			{
				if (m_material == null) m_material = new Material();
				return m_material;
			}
			set { m_material = value; }
		}

		internal override void AfterClone(Component original)
		{
			if (m_material != null) m_material = (Material)m_material.CloneAsset();
		}
	}
}

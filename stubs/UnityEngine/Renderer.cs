// Stand-in for UnityEngine.Renderer and MeshRenderer: hold their materials
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		public bool enabled { get; set; } = true;

		/// <summary>
		/// Returns the stored material, not a per-renderer copy as Unity makes.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_materials.Length == 0)
					m_materials = new Material[1];
				if (m_materials[0] == null)
					m_materials[0] = new Material();
				return m_materials[0];
			}
			set
			{
				if (m_materials.Length == 0)
					m_materials = new Material[1];
				m_materials[0] = value;
			}
		}

		public Material[] materials
		{
			get { return m_materials; }
			set { m_materials = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}

// Stand-in for UnityEngine.PhysicMaterial: a physics surface asset that only keeps its values.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
			dynamicFriction = 0.6f;
			staticFriction = 0.6f;
			bounciness = 0f;
		}

		public PhysicMaterial(string name) : this()
		{
			this.name = name;
		}

		public float dynamicFriction { get; set; }
		public float staticFriction { get; set; }
		public float bounciness { get; set; }
		public PhysicMaterialCombine frictionCombine { get; set; }
		public PhysicMaterialCombine bounceCombine { get; set; }
	}
}

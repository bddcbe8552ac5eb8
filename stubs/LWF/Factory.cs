// Stand-in for the LWF runtime's LWF.UnityRenderer.Factory: the renderer side of one loaded
// animation, here only the material properties the game sets and reads back (by name).
using System.Collections.Generic;
using UnityEngine;

namespace LWF.UnityRenderer
{
	public class Factory
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public void SetMaterialProperty(string name, Color value)
		{
			properties[name] = value;
		}

		public void SetMaterialProperty(string name, float value)
		{
			properties[name] = value;
		}

		public void SetMaterialProperty(string name, Vector4 value)
		{
			properties[name] = value;
		}

		public void SetMaterialProperty(string name, Texture value)
		{
			properties[name] = value;
		}

		public bool MaterialPropertyDefined(string name)
		{
			return properties.ContainsKey(name);
		}

		// The value last set under this name (boxed as it was given), or null.
		public object GetMaterialProperty(string name)
		{
			object value;
			properties.TryGetValue(name, out value);
			return value;
		}
	}
}

// Stand-in for the LWF runtime's LWFObject: the component that loads an LWF animation and runs it
// each frame. No animation data or texture is read: Load makes an empty animation (see LWF.LWF and
// LWF.Movie) whose root movie the game plays and stops by frame numbers from its own clip tables,
// a renderer factory that keeps material properties, and a MeshRenderer on the object (where the
// library draws) with a blank sheet texture, so code that reads the renderer and its sheet finds them.
using System;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	public LWF.LWF lwf;
	public LWF.UnityRenderer.Factory factory;
	public bool callUpdate = true;

	private bool isActive = true;
	private float alpha = 1f;
	private Action<LWF.LWF> destroyCallback;

	public void Load(string path, string texturePrefix, string fontPrefix, int zOffset, float zRate, int renderQueueOffset,
		Camera camera, Camera uiCamera, bool autoUpdate, bool useAdditionalColor,
		Action<LWF.LWF> lwfLoadCallback, Action<LWF.LWF> lwfDestroyCallback,
		Func<string, byte[]> lwfDataLoader, Func<string, Texture2D> textureLoader, Action<Texture> textureUnloader,
		Func<string, UnityEngine.Object> fontLoader, string shaderName, bool useSeparateMaterials)
	{
		if (lwf != null && destroyCallback != null)
		{
			destroyCallback(lwf);
		}
		lwf = new LWF.LWF();
		factory = new LWF.UnityRenderer.Factory();
		callUpdate = autoUpdate;
		destroyCallback = lwfDestroyCallback;
		if (GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(4, 4);
		}
		if (lwfLoadCallback != null)
		{
			lwfLoadCallback(lwf);
		}
	}

	// Runs the animation for dt seconds.
	public void UpdateLWF(float dt)
	{
		if (lwf != null)
		{
			lwf.Exec(dt);
		}
	}

	public virtual void Update()
	{
		if (callUpdate && lwf != null)
		{
			UpdateLWF(Time.deltaTime);
		}
	}

	// Shows and hides the animation; nothing is drawn, the state is kept.
	public void Activate()
	{
		isActive = true;
	}

	public void Deactivate()
	{
		isActive = false;
	}

	public void SetAlpha(float a)
	{
		alpha = a;
	}
}

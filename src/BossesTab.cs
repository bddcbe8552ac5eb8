/*
 * Tab that carries a boss customization category and shows or hides its glow object, doing nothing
 * when no glow is assigned.
 */
using UnityEngine;

public class BossesTab : MonoBehaviour 
{
	public BossCustomizationCategory category;
	public GameObject glow;

	private void Awake()
	{}

	void Start () 
	{}

	public void SetGlow(bool iShow)
	{
		if (glow)
		{
			glow.SetActive(iShow);
		}
	}
}

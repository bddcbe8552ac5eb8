// Stand-in for War FX's demo script WFX_Demo_New (spawnParticle): the effect prefabs are not here, so each call
// makes a new empty GameObject standing for the spawned effect.
using UnityEngine;

public class WFX_Demo_New : MonoBehaviour
{
	int spawned;

	public GameObject spawnParticle()
	{
		spawned++;
		return new GameObject("WFX particle " + spawned);
	}
}

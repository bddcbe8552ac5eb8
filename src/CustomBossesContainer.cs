/*
 * Groups three custom boss item slots, so other code can reach them as one row.
 */
using UnityEngine;

public class CustomBossesContainer : MonoBehaviour 
{
	public CustomBossesItem item1;
	public CustomBossesItem item2;
	public CustomBossesItem item3;
}

/*
 * Holds only empty Start, Update and Destroy methods, so it adds no behavior.
 */
using UnityEngine;

public class CoffinScript : MonoBehaviour 
{
	
	private void Start()
	{
	
	}
	
	private void Update()
	{
	
	}
	
	private void Destroy()
	{
	
	}
}

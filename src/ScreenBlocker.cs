using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Blocks mouse inputs.
/// </summary>
public class ScreenBlocker : MonoBehaviour
{
	/*------ Rotating visuals ------*/
	public GameObject spinner;
	int counter;
	HashSet<int> allItems = new HashSet<int>();

	void OnEnable()
	{
		spinner.transform.rotation = Quaternion.identity;
	} // Every time it appears it turns to zero rotation.

	void Update()
	{
		// One full turn per second.
		spinner.transform.Rotate(Vector3.forward * 360 * Time.deltaTime);
	} // Roll around)
	/// <summary>
	/// Each caller gets a new increasing ID, and the blocker stays visible until every issued ID is
	/// removed.
	/// </summary>
	public int Add()
	{
		counter++;
		allItems.Add(counter);
		if (!gameObject.activeSelf) { gameObject.SetActive(true); }
		return counter;
	} // Add new ID to the queue.
	/// <summary>
	/// Removing an unknown or repeated ID does nothing unless the set ends up empty, which hides
	/// the blocker.
	/// </summary>
	public void Remove(int ID)
	{
		allItems.Remove(ID);
		if (allItems.Count == 0)
			gameObject.SetActive(false);
	} // Remove the solved ID from the queue.
}

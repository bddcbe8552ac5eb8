/*
 * Forwards touches on its TouchableObject to the slot machine; if there is no TouchableObject on
 * the same object, nothing is forwarded.
 */
using UnityEngine;

public class HandleScript : MonoBehaviour {
	
	public RightSlotMachScript slot;
	private TouchableObject toucher;
	
	void Start () {
		toucher = GetComponent <TouchableObject>();
		if(toucher)
			toucher.touchEventDelegate += Touched;
	}

	private void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition){
		slot.Touched(iTouchIndex, iTouchType, iPosition);
	}
}

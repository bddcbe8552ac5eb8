/*
 * Finisher input needing no gesture: it completes on the first Update while active, with a zero
 * end position.
 */
using UnityEngine;

public class VoidFinisherActionInput : FinisherActionInput
{
	protected override void Update()
	{
		if (isActive)
		{
			endTouchPosition = Vector3.zero;
			ActionComplete();
		}
	}
}

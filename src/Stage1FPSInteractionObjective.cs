/*
 * Triggering this interaction adds one progress step to objective objNewMonitor, then runs the
 * base interaction.
 */
using UnityEngine;

public class Stage1FPSInteractionObjective : FPSInteractionScript
{
	public override void TriggerInteraction()
	{
		Singleton<ObjectiveController>.instance.TryAndAddProgress(ObjectiveID.objNewMonitor, 1);
		
		base.TriggerInteraction();
	}
}

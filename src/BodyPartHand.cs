/*
 * Hand part: after the base wound spread, it rolls once against the chance to also wound its
 * linked body, unless that body is severed.
 */
using UnityEngine;

public class BodyPartHand : BodyPart
{
	public BodyPartBody connectedBody;

    public override void ApplyWoundSpread(WoundID woundID, float woundSpreadChance = 0.5f)
    {
        base.ApplyWoundSpread(woundID,woundSpreadChance);
        if(!connectedBody.bodyPartSevered && Random.value < woundSpreadChance)
        {
            connectedBody.ApplyWound(woundID);
        }
    }
    
}

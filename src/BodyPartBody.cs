/*
 * Body part linked to a head, two hands and two feet. When a wound spreads from it, the base
 * handling runs first. Then each linked part that is not severed gets its own chance to receive
 * the same wound.
 */
using UnityEngine;

public class BodyPartBody : BodyPart
{

	public BodyPartHead connectedHead;
	public BodyPartHand connectedLeftHand;
	public BodyPartFoot connectedLeftFoot;
	
	public BodyPartHand connectedRightHand;
	public BodyPartFoot connectedRightFoot;

    public override void ApplyWoundSpread(WoundID woundID, float woundSpreadChance = 0.5f)
    {
        base.ApplyWoundSpread(woundID,woundSpreadChance);
        // Each part rolls on its own, so anywhere from zero to five extra wounds can land; with
        // the default 0.5 chance the expected count is 2.5. A severed part is skipped before its
        // roll.
        if(!connectedHead.bodyPartSevered && Random.value < woundSpreadChance)
        {
            connectedHead.ApplyWound(woundID);
        }
        
        if(!connectedLeftHand.bodyPartSevered && Random.value < woundSpreadChance)
        {
            connectedLeftHand.ApplyWound(woundID);
        }
        
        if(!connectedLeftFoot.bodyPartSevered && Random.value < woundSpreadChance)
        {
            connectedLeftFoot.ApplyWound(woundID);
        }
        
        if(!connectedRightHand.bodyPartSevered && Random.value < woundSpreadChance)
        {
            connectedRightHand.ApplyWound(woundID);
        }
        
        if(!connectedRightFoot.bodyPartSevered && Random.value < woundSpreadChance)
        {
            connectedRightFoot.ApplyWound(woundID);
        }
    }
}

/*
 * Foot part that can pass a wound on to its linked body, and tints its shoe sprite along with the
 * clothes color.
 */
using UnityEngine;

public class BodyPartFoot : BodyPart
{
    public tk2dBaseSprite shoeSprite;
    public BodyPartBody connectedBody;

    public override void ApplyWoundSpread(WoundID woundID, float woundSpreadChance = 0.5f)
    {
        base.ApplyWoundSpread(woundID,woundSpreadChance);
        if(!connectedBody.bodyPartSevered && Random.value < woundSpreadChance)
        {
            connectedBody.ApplyWound(woundID);
        }
    }
    
    void Update()
    {
    }

    public override void SetClothesColor(Color color)
    {
        base.SetClothesColor(color);
        // The shoe sprite is optional; a foot without one only gets the base clothes tint.
        if(shoeSprite != null)
        {
            shoeSprite.color = color;
        }
    }
}

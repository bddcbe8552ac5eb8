/*
 * Adds no behaviour to BossLWFSprite; its constructor only chains to the base constructor.
 */
using UnityEngine;
using DG.Tweening;

public class BossBodyPartLWFSprite : BossLWFSprite
{

    public BossBodyPartLWFSprite() : base()
    {

    }

}

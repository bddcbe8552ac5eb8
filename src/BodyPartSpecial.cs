using UnityEngine;

//This is top be extended for special parts like the shield
public class BodyPartSpecial : BodyPart
{
    public BossScript attachedBoss;
    
    /// <summary>
    /// Base Awake is skipped; special parts take their boss from the inspector field and record
    /// their starting transform, with both skin and clothes colours taken as white.
    /// </summary>
    protected override void Awake()
    {
        bossScript = attachedBoss;
        partOriginalScale = gameObject.transform.localScale;
        partOriginalPosition = gameObject.transform.localPosition;
        partOriginalRotation = this.gameObject.transform.localRotation.eulerAngles;
        skinOriginalColor = Color.white;
        clothesOriginalColor = Color.white;
    }
}

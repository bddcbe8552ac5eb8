/*
 * An immutable record of one fairy bonus: its ID, duration, magnitude, chance and movie flag, set
 * only by the constructor.
 */
using UnityEngine;

public class FairyBonusInfo
{
    /// <summary>
    /// Arguments are stored as given, without range checks.
    /// </summary>
    public FairyBonusInfo(FairyBonusID fairyBonusID, int duration, float magnitude, float chance, bool movie)
    {
        this.fairyBonusID = fairyBonusID;
        this.duration = duration;
        this.magnitude = magnitude;
        this.chance = chance;
        this.movie = movie;
    }

    public FairyBonusID fairyBonusID { get; private set; }
    public int duration { get; private set; }
    public float magnitude { get; private set; }
    public float chance { get; private set; }
    public bool movie { get; private set; }            // Only used by gold aka coin muiltiplier
}

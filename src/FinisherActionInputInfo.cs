/*
 * Plain data holders for finisher input. One describes a single action by its type, time limit,
 * integer reward and optional parameters. The other groups lists of action descriptions under int
 * keys, with a sound and a sound delay looked up by the same keys.
 */
using System.Collections.Generic;


public class FinisherActionInputInfo
{
    /// <summary>
    /// parameters defaults to null when no extra settings are passed.
    /// </summary>
    public FinisherActionInputInfo(FinisherActionType finisherActionType, float actionTime, int actionReward, System.Collections.Generic.Dictionary<string, object> parameters = null)
    {
        this.finisherActionType = finisherActionType;
        this.actionTime = actionTime;
        this.actionReward = actionReward;
        this.parameters = parameters;
    }

    public FinisherActionType finisherActionType { get; private set; }
    public float actionTime { get; private set; }
    /// <summary>
    /// Stored as int, while ActivateActionInput takes a float reward, so the value widens
    /// implicitly.
    /// </summary>
    public int actionReward { get; private set; }
    public System.Collections.Generic.Dictionary<string, object> parameters { get; private set; }
}


public class FinisherSequenceActionInput
{
    /// <summary>
    /// The three dictionaries are stored as given, with no check that their keys match.
    /// </summary>
    public FinisherSequenceActionInput(Dictionary<int, List<FinisherActionInputInfo>> sequenceActionInputInfo, Dictionary<int,SoundEnum> soundEnum, Dictionary<int,float> soundDelay)
    {
        this.sequenceActionInputInfo = sequenceActionInputInfo;
        this.soundEnum = soundEnum;
        this.soundDelay = soundDelay;
    }
    
    public Dictionary<int, List<FinisherActionInputInfo>> sequenceActionInputInfo { get; private set; }
    public Dictionary<int,SoundEnum> soundEnum { get; private set; }
    public Dictionary<int,float> soundDelay { get; private set; }
}

/*
 * Plain data types for clip playback. LWFAnimationInfo holds a named frame range and its timed
 * events, and LWFEventInfo pairs an event ID with the frame it fires on. LWFAnimationClip wraps
 * one range with a playback type and a numeric value, and keeps its events twice: a list to
 * rebuild from and a queue that playback consumes.
 */
using System.Collections.Generic;
using UnityEngine;

public class LWFAnimationInfo
{
    public int startFrame;
    public int frameCount;
    public string animation;
    /// <summary>
    /// Filled and sorted by eventStart in LWFSprite.LoadAnimationInfo; clips copy it rather than
    /// consume it.
    /// </summary>
    public List<LWFEventInfo> eventList = new List<LWFEventInfo>();

    public LWFAnimationInfo()
    {

    }

    public LWFAnimationInfo(int startFrame, int frameCount, string animation = null)
    {
        this.startFrame = startFrame;
        this.frameCount = frameCount;
        this.animation = animation;
    }
}

public class LWFEventInfo
{
    public string eventID;
    public int eventStart;

    public LWFEventInfo(string eventID, int eventStart)
    {
        this.eventID = eventID;
        this.eventStart = eventStart;
    }
}

public class LWFAnimationClip
{
    public LWFAnimationInfo animInfo;
    public LWFAnimationClipType clipType;
    /// <summary>
    /// Its meaning depends on clipType: a loop count for Loop, a 1-based frame inside the range for
    /// Stop, or frames of delay for DelayStart.
    /// </summary>
    public int playValue;
    public List<LWFEventInfo> eventList = new List<LWFEventInfo>();
    public Queue<LWFEventInfo> eventQueue = new Queue<LWFEventInfo>();

    public LWFAnimationClip(LWFAnimationInfo animInfo, LWFAnimationClipType clipType, int playValue = 0, List<LWFEventInfo> events = null)
    {
        this.animInfo = animInfo;
        this.clipType = clipType;
        this.playValue = playValue;

        if (events != null)
        {
            // Both are fresh copies, so dequeuing or rebuilding the queue never changes the shared
            // LWFAnimationInfo.eventList passed in.
            eventList = new List<LWFEventInfo>(events);
            eventQueue = new Queue<LWFEventInfo>(events);
        }
    }

    /// <summary>
    /// No events are passed here, so clips built this way fire none.
    /// </summary>
    public LWFAnimationClip(int startFrame, int frameCount, LWFAnimationClipType clipType, int playValue = 0)
        : this(new LWFAnimationInfo(startFrame, frameCount), clipType, playValue)
    {

    }
}

/*
 * Drives an LWF movie by named clips. LoadAnimationInfo parses a flags text resource into a static
 * table of frame ranges and events, shared by every sprite that uses the same flags path.
 * PlayAnimation and QueueAnimation turn a table entry into an LWFAnimationClip on animationQueue.
 * Update then takes one clip at a time, jumps the movie to its range, fires its events as frames
 * pass, and ends, repeats, holds or delays the clip by its type. Initialize must run before
 * playback; Awake runs it when loadOnStart is set, and optional tracking data maps frames to
 * positions and rotations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LWFSprite : LWFObject
{
    /// <summary>
    /// Read only in Awake (and loadOnStart/playOnStart again at the end of Initialize); changing
    /// them later has no effect on a running sprite.
    /// </summary>
    public bool loadOnStart = true;
    public bool playOnStart = true;
    public bool loopedOnStart = true;

    public string animationBytesPath;
    public string animationTextureFolder;
    public string animationFlagsPath;
    public bool useAdditionalColor;
    public bool trackObject;
    /// <summary>
    /// Applied to all three axes of the local scale in Awake.
    /// </summary>
    public float defaultScale = 1;

    /// <summary>
    /// Called with the clip's animation name when Update dequeues a clip.
    /// </summary>
    public System.Action<string> animationStartDelegate;
    /// <summary>
    /// Called with the animation name when a PlayOnce clip reaches endFrame or a finite Loop uses
    /// up its count. Stop clips and infinite loops never report completion.
    /// </summary>
    public System.Action<string> animationCompleteDelegate;
    /// <summary>
    /// Called with the eventID of each event as its frame is reached.
    /// </summary>
    public System.Action<string> animationEventDelegate;

    // Properties
    public int currentFrame { get { return lwf != null ? lwf.rootMovie.currentFrame : 0; } }
    public bool isPlaying { get { return lwf != null ? lwf.rootMovie.playing : false; } }

    /// <summary>
    /// Null means Update will take the next queued clip on its next run; PlayClip and Stop set it
    /// to null for that reason.
    /// </summary>
    public LWFAnimationClip currentAnimationClip { get; private set; }
    public Queue<LWFAnimationClip> animationQueue = new Queue<LWFAnimationClip>();

    public string defaultAnimation { get; private set; }
    /// <summary>
    /// Falls back to lastClip, the name of the last clip started, which is "None" after Stop.
    /// </summary>
    public string currentAnimation { get { return currentAnimationClip != null ? currentAnimationClip.animInfo.animation : lastClip; } }

    // Local Fields
    protected int startFrame;
    protected int endFrame;

    /// <summary>
    /// Scales Time.deltaTime both for advancing the movie and for the DelayStart timer.
    /// </summary>
    protected float playSpeed = 1;
    protected float delayStartTimer;

    /// <summary>
    /// Static, so it is shared by all instances: keyed first by GetAnimationID, then by animation
    /// name.
    /// </summary>
    protected static Dictionary<string, Dictionary<string, LWFAnimationInfo>> allAnimations = new Dictionary<string, Dictionary<string, LWFAnimationInfo>>();
    /// <summary>
    /// Flags paths already parsed; a path is added only after a successful parse, so each file is
    /// read once and a failed load is retried next time.
    /// </summary>
    protected static HashSet<string> allLoadedFlags = new HashSet<string>();
    /// <summary>
    /// Flags paths whose file contained the ADDITIONALCOLORS row, so later sprites reusing the
    /// parsed table still switch on useAdditionalColor.
    /// </summary>
    protected static HashSet<string> additionalColorFlags = new HashSet<string>();
    protected string lastClip = "None";

    /// <summary>
    /// Keyed by movie frame; null until LoadTrackingInfo succeeds.
    /// </summary>
    protected Dictionary<int, Vector3> trackedItemPositions;
    protected Dictionary<int, Vector3> trackedItemRotations;

	public bool useSeparateMaterials;
	public bool useLWFShader;

    // Overrides
    protected virtual void Awake()
    {
        transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);

        // Without loading, lwf stays null, so the no-argument PlayLoopedClip and PlayClipOnce
        // below queue nothing.
        if (loadOnStart)
        {
            Initialize();
        }

        if (playOnStart)
        {
            if (loopedOnStart)
            {
                PlayLoopedClip();
            }
            else
            {
                PlayClipOnce();
            }
        }
        else
        {
            // Also clears the queue and current clip, so the movie stays still until something is
            // played.
            Stop();
        }
    }

    public override void Update()
    {
        // Runs nothing when updates are switched off or no movie is loaded.
        if (this.callUpdate == false || lwf == null)
        {
            return;
        }

        // Use animation queue
        if (currentAnimationClip == null)
        {
            // A new clip is taken only when none is current, so a Stop clip or an endless Loop
            // blocks everything queued after it until PlayClip or Stop replaces it.
            if (animationQueue.Count > 0)
            {
                currentAnimationClip = animationQueue.Dequeue();
            }

            if (currentAnimationClip != null)
            {
                // set start and end frame
                startFrame = currentAnimationClip.animInfo.startFrame;
                endFrame = startFrame + currentAnimationClip.animInfo.frameCount - 1;

                // play clip or stop it
                if (currentAnimationClip.clipType == LWFAnimationClipType.Loop || currentAnimationClip.clipType == LWFAnimationClipType.PlayOnce)
                {
                    // DelayStart does not move the movie yet; it starts later when its delay runs
                    // out.
                    lwf.rootMovie.GotoAndPlay(startFrame);
                }
                else if (currentAnimationClip.clipType == LWFAnimationClipType.Stop)
                {
                    // playValue is a 1-based frame inside the range. With start 10 and count 5,
                    // playValue 3 gives 12, playValue 0 gives 9 (clamped to 10) and playValue 9
                    // gives 18 (clamped to 14).
                    int framePos = startFrame + currentAnimationClip.playValue - 1;
                    if (framePos < startFrame)
                    {
                        framePos = startFrame;
                    }
                    if (framePos > endFrame)
                    {
                        framePos = endFrame;
                    }
                    lwf.rootMovie.GotoFrame(framePos);
                    lwf.rootMovie.Stop();
                    // Emptying the queue keeps a held frame from firing any events.
                    currentAnimationClip.eventQueue.Clear();
                }
                else if (currentAnimationClip.clipType == LWFAnimationClipType.DelayStart)
                {
                    delayStartTimer = 0;
                }

                lastClip = currentAnimationClip.animInfo.animation;

                if (animationStartDelegate != null)
                {
                    animationStartDelegate(currentAnimationClip.animInfo.animation);
                }
            }
        }

        // Apply current animation clip
        if (currentAnimationClip != null)
        {
            // check event list
            while (currentAnimationClip.clipType != LWFAnimationClipType.DelayStart
                && currentAnimationClip.eventQueue.Count > 0
                && currentAnimationClip.eventQueue.Peek().eventStart <= currentFrame)
            {
                LWFEventInfo info = currentAnimationClip.eventQueue.Dequeue();
                if (animationEventDelegate != null)
                {
                    animationEventDelegate(info.eventID);
                }
            }

            if (currentAnimationClip.clipType == LWFAnimationClipType.Loop)
            {
                if (currentFrame >= endFrame)
                {
                    // playValue 0 or less loops forever; a positive value is the number of plays.
                    // With 2, the first end decrements to 1 and restarts, and the second
                    // decrements to 0 and completes.
                    if (currentAnimationClip.playValue <= 0)
                    {
                        // loop infinitely
                        lwf.rootMovie.GotoAndPlay(startFrame);

                        // reset playback event queue
                        currentAnimationClip.eventQueue = new Queue<LWFEventInfo>(currentAnimationClip.eventList);
                    }
                    else
                    {
                        currentAnimationClip.playValue--;
                        if (currentAnimationClip.playValue == 0)
                        {
                            // stop playing
                            lwf.rootMovie.Stop();
                            // This local shadows the lastClip field, which keeps the name set when
                            // the clip started.
                            LWFAnimationClip lastClip = currentAnimationClip;
                            // Clearing it lets the next Update dequeue the following clip; if the
                            // queue is empty the movie stays stopped where it ended.
                            currentAnimationClip = null;

                            if (animationCompleteDelegate != null)
                            {
                                animationCompleteDelegate(lastClip.animInfo.animation);
                            }
                        }
                        else
                        {
                            // loop finite number of times
                            lwf.rootMovie.GotoAndPlay(startFrame);

                            // reset playback event queue
                            currentAnimationClip.eventQueue = new Queue<LWFEventInfo>(currentAnimationClip.eventList);
                        }
                    }
                }
            }
            else if (currentAnimationClip.clipType == LWFAnimationClipType.PlayOnce)
            {
                if (currentFrame >= endFrame)
                {
                    lwf.rootMovie.Stop();
                    LWFAnimationClip clip = currentAnimationClip;
                    currentAnimationClip = null;

                    if (animationCompleteDelegate != null)
                    {
                        animationCompleteDelegate(clip.animInfo.animation);
                    }
                }
            }
            else if (currentAnimationClip.clipType == LWFAnimationClipType.DelayStart)
            {
                // playValue counts frames of delay, measured in lwf.tick units of scaled time. At
                // 0 or below the clip becomes PlayOnce and starts, so it later completes like one.
                if (currentAnimationClip.playValue <= 0)
                {
                    currentAnimationClip.clipType = LWFAnimationClipType.PlayOnce;
                    lwf.rootMovie.GotoAndPlay(startFrame);
                }
                else
                {
                    float delta = Time.deltaTime * playSpeed;
                    delayStartTimer += delta;
                    if (delayStartTimer >= lwf.tick)
                    {
                        // Only whole ticks are taken off and the remainder is kept. With tick 1/30
                        // and an accumulated 0.05 s, floor(1.5) = 1 frame is removed and about
                        // 0.0167 s carries over.
                        int playVal = Mathf.FloorToInt(delayStartTimer / lwf.tick);
                        currentAnimationClip.playValue -= playVal;
                        delayStartTimer -= lwf.tick * playVal;
                    }
                }
            }
        }

        // Properly sync animation with given speed
        float timeTick = Time.deltaTime * playSpeed;
        float framesLeft = (endFrame - currentFrame) * lwf.tick;
        if (timeTick > framesLeft)
        {
            UpdateLWF(framesLeft);
        }
        else
        {
            UpdateLWF(timeTick);
        }
    }

    public virtual void Initialize()
    {
		// useLWFShader takes precedence over the separate-materials choice.
		string shaderName = useSeparateMaterials ? "Custom/LWFWithRip" : "LWF";
		if (useLWFShader)
		{
			shaderName = "CustomizeSpriteShaderLWF";
		}
		
        // The animation table and tracking data are read before the movie itself is loaded;
        // tracking uses animationTextureFolder too.
        LoadAnimationInfo();
        if (trackObject)
        {
            LoadTrackingInfo();
        }
        
        Load(animationBytesPath, animationTextureFolder, string.Empty, 0, 0.00001f, 0, null, null, true, useAdditionalColor, null, null, null, null, null, null, shaderName, useSeparateMaterials);
        
        lwf.FitForHeight(1);

        // Covers manual calls with both flags off, leaving the freshly loaded movie still until
        // asked to play.
        if (loadOnStart == false && playOnStart == false)
        {
            Stop();
        }
    }

    public virtual void LoadAnimationInfo()
    {
        string animationFlags = animationFlagsPath;
        // With no flags path, no table is built and GetAnimationID falls back to the type name.
        if (animationFlags.Length == 0)
        {
            return;
        }
        // Flags already parsed by another sprite are reused; their additional-colours marker
        // still switches on this sprite's useAdditionalColor.
        if (allLoadedFlags.Contains(animationFlags))
        {
            if (additionalColorFlags.Contains(animationFlags))
            {
                useAdditionalColor = true;
            }
            return;
        }

        TextAsset cropInformation = Resources.Load(animationFlags, typeof(TextAsset)) as TextAsset;

        if (cropInformation == null)
        {
            Debug.LogError("Error: Failed to load <" + animationFlags + ">");
            return;
        }

        // Here GetAnimationID returns animationFlags, since the path is non-empty.
        if (!allAnimations.ContainsKey(GetAnimationID()))
        {
            allAnimations[GetAnimationID()] = new Dictionary<string, LWFAnimationInfo>();
        }

        string crops = cropInformation.text;
        // Each non-blank row must give at least three fields: a name and two integers. A range row
        // is "name, startFrame, frameCount".
        string[] rows = crops.Split('\n');
        foreach (string s in rows)
        {
            if (s.Trim() == string.Empty)
            {
                continue;
            }

            string[] values = Utils.ParseRow(s);
            string animation = values[0].Trim();
            int value1 = Convert.ToInt32(values[1]);
            int value2 = Convert.ToInt32(values[2]);

            LWFEventInfo event_ = null;

            // check for additional colors flag
            if (animation == "ADDITIONALCOLORS")
            {
                useAdditionalColor = true;
                additionalColorFlags.Add(animationFlags);
                continue;
            }

            // reparse animation string to check if it's an event
            char splitChar = '|';
            string EVENT = "EVENT";
            // An event row is "EVENT|animation|eventID, frame, value". Its first number becomes
            // the event's absolute frame and the second is unused, so "EVENT|Walk|Step" with 12
            // adds event Step at frame 12 to Walk.
            if (animation.StartsWith(EVENT))
            {
                string[] animEvent = animation.Split(splitChar);
                animation = animEvent[1];
                event_ = new LWFEventInfo(animEvent[2], value1);
            }

            // The entry is created on first mention, so event rows may come before their range
            // row.
            if (!allAnimations[GetAnimationID()].ContainsKey(animation))
            {
                allAnimations[GetAnimationID()][animation] = new LWFAnimationInfo();
            }

            LWFAnimationInfo animInfo = allAnimations[GetAnimationID()][animation];
            if (event_ != null)
            {
                animInfo.eventList.Add(event_);
            }
            else
            {
                // A repeated range row overwrites the earlier one.
                animInfo.startFrame = value1;
                animInfo.frameCount = value2;
                animInfo.animation = animation;
            }
        }

        // sort each animations event list
        foreach (string key in allAnimations[GetAnimationID()].Keys)
        {
            LWFAnimationInfo animInfo = allAnimations[GetAnimationID()][key];
            List<LWFEventInfo> eventList = allAnimations[GetAnimationID()][key].eventList;

            // Sorting is required because Update only checks the head of the queue; an
            // out-of-order later event would hold back earlier ones.
            animInfo.eventList = eventList.OrderBy(o => o.eventStart).ToList();
        }

        allLoadedFlags.Add(animationFlags);
    }

    protected virtual string GetAnimationID()
    {
        // Sprites with a flags path share a table with every other sprite using that path.
        if (animationFlagsPath.Length > 0)
        {
            return animationFlagsPath;
        }
        return GetType().ToString();
    }

    public virtual LWFAnimationInfo GetLWFAnimationInfo(Enum anim)
    {
        return GetLWFAnimationInfo(anim.ToString());
    }

    public virtual LWFAnimationInfo GetLWFAnimationInfo(string anim)
    {
        LWFAnimationInfo animInfo = null;
        if (allAnimations.ContainsKey(GetAnimationID()))
        {
            allAnimations[GetAnimationID()].TryGetValue(anim, out animInfo);
        }

        if (animInfo == null)
        {
            // Logs and returns null when either the table or the name is missing. The Enum
            // overload looks up the member name.
            Debug.LogError("<" + anim + "> animation info does not exist");
        }
        return animInfo;
    }

    /// <summary>
    /// Answers without logging, unlike GetLWFAnimationInfo.
    /// </summary>
    public bool AnimationInfoExists(Enum anim)
    {
        if (allAnimations.ContainsKey(GetAnimationID())
           && allAnimations[GetAnimationID()].ContainsKey(anim.ToString()))
        {
            return true;
        }

        return false;
    }

    public virtual void PlayAnimation(Enum anim, LWFAnimationClipType animType = LWFAnimationClipType.PlayOnce, int playValue = 0)
    {
        PlayAnimation(anim.ToString(), animType, playValue);
    }

    public virtual void PlayAnimation(string anim, LWFAnimationClipType animType = LWFAnimationClipType.PlayOnce, int playValue = 0)
    {
        LWFAnimationInfo animInfo = GetLWFAnimationInfo(anim);
        // An unknown name leaves the current clip and queue untouched.
        if (animInfo != null)
        {
            LWFAnimationClip animClip = new LWFAnimationClip(animInfo, animType, playValue, animInfo.eventList);
            PlayClip(animClip);
        }
    }

    public virtual void QueueAnimation(Enum anim, LWFAnimationClipType animType = LWFAnimationClipType.PlayOnce, int playValue = 0)
    {
        QueueAnimation(anim.ToString(), animType, playValue);
    }

    public virtual void QueueAnimation(string anim, LWFAnimationClipType animType = LWFAnimationClipType.PlayOnce, int playValue = 0)
    {
        LWFAnimationInfo animInfo = GetLWFAnimationInfo(anim);
        if (animInfo != null)
        {
            // The clip runs only after the current clip and any earlier queued clips finish.
            LWFAnimationClip animClip = new LWFAnimationClip(animInfo, animType, playValue, animInfo.eventList);
            QueueClip(animClip);
        }

    }

    public virtual void PlayClipOnce()
    {
        if (lwf != null)
        {
            // The whole movie, frames 1 to totalFrames.
            PlayClipOnce(1, lwf.rootMovie.totalFrames);
        }
    }

    public virtual void PlayClipOnce(int startFrame, int clipLength)
    {
        PlayClipOnce(new LWFAnimationInfo(startFrame, clipLength));
    }

    public virtual void PlayClipOnce(LWFAnimationInfo animInfo)
    {
        LWFAnimationClip animClip = new LWFAnimationClip(animInfo, LWFAnimationClipType.PlayOnce);
        PlayClip(animClip);
    }

    public virtual void PlayLoopedClip()
    {
        if (lwf != null)
        {
            // numOfLoops 0 loops the whole movie forever.
            PlayLoopedClip(1, lwf.rootMovie.totalFrames, 0);
        }
    }

    public virtual void PlayLoopedClip(int startFrame, int clipLength, int numOfLoops = 0)
    {
        PlayLoopedClip(new LWFAnimationInfo(startFrame, clipLength), numOfLoops);
    }

    public virtual void PlayLoopedClip(LWFAnimationInfo animInfo, int numOfLoops = 0)
    {
        LWFAnimationClip animClip = new LWFAnimationClip(animInfo, LWFAnimationClipType.Loop, numOfLoops);
        PlayClip(animClip);
    }

    public virtual void PlayClip(LWFAnimationClip animClip)
    {
        // The swap happens on the next Update, where animationStartDelegate fires; the interrupted
        // clip gets no completion callback.
        ClearQueue();
        animationQueue.Enqueue(animClip);
        currentAnimationClip = null;
    }

    public virtual void PlayClips(params LWFAnimationClip[] animations)
    {
        ClearQueue();
        QueueClips(animations);

        currentAnimationClip = null;
    }

    public virtual void QueueClip(LWFAnimationClip animClip)
    {
        animationQueue.Enqueue(animClip);
    }

    public virtual void QueueClips(params LWFAnimationClip[] animations)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            QueueClip(animations[i]);
        }
    }

    public virtual void SetAnimationSpeed(float speed = 1)
    {
        playSpeed = speed;
    }

    public virtual void SetAnimationFrame(int frame)
    {
        if (lwf != null)
        {
            // Only the queue is cleared; the current clip stays, and its end checks in Update
            // still apply at the new frame.
            lwf.rootMovie.GotoFrame(frame);
        }
        ClearQueue();
    }

    public virtual void Play()
    {
        if (currentAnimationClip != null)
        {
            // A held Stop clip becomes PlayOnce, so it runs from the held frame to endFrame and
            // then reports completion.
            if (currentAnimationClip.clipType == LWFAnimationClipType.Stop)
            {
                currentAnimationClip.clipType = LWFAnimationClipType.PlayOnce;
            }
            else if (currentAnimationClip.clipType == LWFAnimationClipType.DelayStart)
            {
                // Skips the rest of the delay and starts from the clip's first frame.
                currentAnimationClip.clipType = LWFAnimationClipType.PlayOnce;
                lwf.rootMovie.GotoFrame(startFrame);
            }
        }

        if (lwf != null)
        {
            lwf.rootMovie.Play();
        }
    }

    public virtual void Stop()
    {
        if (lwf != null)
        {
            lwf.rootMovie.Stop();
        }
        ClearQueue();
        currentAnimationClip = null;
        // Resets currentAnimation to "None" as well.
        lastClip = "None";
    }

    public virtual void ClearQueue()
    {
        animationQueue.Clear();
    }

    public virtual void SetDefaultAnimation(Enum anim)
    {
        SetDefaultAnimation(anim.ToString());
    }

    public virtual void SetDefaultAnimation(string anim)
    {
        // Only stores the name; nothing in this class plays it.
        defaultAnimation = anim;
    }

    public void LoadTrackingInfo()
    {
        // Plain concatenation, so the folder must end with its separator for "TrackFlags" to land
        // inside it.
        string trackingInfoLoc = animationTextureFolder + "TrackFlags";
        TextAsset trackingInfo = Resources.Load(trackingInfoLoc, typeof(TextAsset)) as TextAsset;

        if (trackingInfo == null)
        {
            Debug.LogError("Can't load LWF track flags");
            return;
        }

        string crops = trackingInfo.text;
        string[] rows = crops.Split('\n');

        trackedItemPositions = new Dictionary<int, Vector3>();
        trackedItemRotations = new Dictionary<int, Vector3>();
        for (int i = 0; i < rows.Length; i++)
        {
            string s = rows[i];
            if (s.Trim() == string.Empty)
            {
                continue;
            }

            // Each row is "frame, x, y, rotation in radians", parsed with the invariant culture so
            // decimals use '.'. A repeated frame overwrites the earlier row.
            string[] values = Utils.ParseRow(s);
            int frame = Convert.ToInt32(values[0]);
            float xPos = (float)Convert.ToDouble(values[1], System.Globalization.CultureInfo.InvariantCulture);
            float yPos = (float)Convert.ToDouble(values[2], System.Globalization.CultureInfo.InvariantCulture);
            float radRot = (float)Convert.ToDouble(values[3], System.Globalization.CultureInfo.InvariantCulture);

            trackedItemPositions[frame] = new Vector3(xPos, yPos, 0);
            // Stored as a z Euler angle in degrees, e.g. 1.5708 rad becomes about 90.
            trackedItemRotations[frame] = Vector3.forward * radRot * Mathf.Rad2Deg;
        }
    }

    public Vector3 GetTrackedItemPosition()
    {
        if (trackObject == true)
        {
            Vector3 v;
            // Frames without a row give Vector3.zero through TryGetValue's default.
            trackedItemPositions.TryGetValue(currentFrame, out v);
            return v;
        }

        return Vector3.zero;
    }

    public Vector3 GetTrackeItemRotation()
    {
        if (trackObject == true)
        {
            Vector3 v;
            // As with positions, a frame with no row returns Vector3.zero.
            trackedItemRotations.TryGetValue(currentFrame, out v);
            return v;
        }

        return Vector3.zero;
    }
}

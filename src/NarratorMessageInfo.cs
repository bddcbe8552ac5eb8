/*
 * Holds one narrator message's ID, type and show limit, and counts how often it has been shown;
 * NarratorModel builds these from an info document and later restores the count from the save
 * file.
 */
using System;

[Serializable]
public class NarratorMessageInfo
{
	public NarratorMessageID narratorMessageID { get; private set; }

	public NarratorMessageType narratorMessageType { get; private set; }

	public int maxTimesCanShow { get; private set; }

	public int timesHasShown { get; private set; }

	public NarratorMessageInfo(NarratorMessageID iNarratorMessageID, NarratorMessageType iNarratorMessageType, int iMaxTimesCanShow, int iTimesHasShown)
	{
		this.narratorMessageID = iNarratorMessageID;
		this.narratorMessageType = iNarratorMessageType;
		this.maxTimesCanShow = iMaxTimesCanShow;
		this.timesHasShown = iTimesHasShown;
	}

	public string GetMessage()
	{
		// The localization key is "NarratorMessage_" followed by the enum name of the ID.
		return Singleton<LocalizationModel>.instance.GetLocalizedString("NarratorMessage_" + this.narratorMessageID);
	}

	public void increaseTimesSeen()
	{
		this.timesHasShown++;
	}

	public bool canShow()
	{
		// A limit of -1 means unlimited; otherwise a limit of 3 allows showing while the count is
		// 0, 1 or 2.
		return this.maxTimesCanShow == -1 || this.timesHasShown < this.maxTimesCanShow;
	}

	public void SetTimesHasShownBySaveFile(int iTimesHasShown)
	{
		this.timesHasShown = iTimesHasShown;
	}
}

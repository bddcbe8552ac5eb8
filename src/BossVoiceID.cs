/// <summary>
/// Voices are numbered from 1 (BossesPanel and BossInfo.SetVoice take 1 to the name count).
/// </summary>
public enum BossVoiceID
{
	Default = 1
}

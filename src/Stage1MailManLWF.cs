/*
 * Mail-man animated sprite that calls Stop once when it starts.
 */
using UnityEngine;

public class Stage1MailManLWF : LWFSprite
{
	void Start()
	{
		Stop();
	}
    public void SetSheet(BossInfo bossInfo)
    {
    }
}

/*
 * Runs a small tap game on an LWF sprite. Each touch on the button takes one from the current
 * monster's remaining taps and plays one of its attack animations. When no taps remain, it plays
 * Death and moves on to the next monster. The button is moved to its pressed position between
 * touch begin and touch end.
 */
using UnityEngine;

public class TapTitansGameScript : MonoBehaviour
{
    public LWFSprite tapTitansLWF;

    public TouchableObject button;
    public Vector3 buttonUpPosition;
    public Vector3 buttonDownPosition;

    private int currentMonster = 1;
    private int currentAttack = 5;

    private float monsterDamage = 0f;

    private void Start()
    {
        if (button)
        {
            button.touchEventDelegate += Touched;
        }

        // Gives 1 or 2, which GetNewMonster then advances before the first idle animation plays.
        currentMonster = Random.Range(1, 3);

        GetNewMonster();
        tapTitansLWF.PlayAnimation("Enemy" + currentMonster + "_Idle", LWFAnimationClipType.Loop, 0);

        button.transform.localPosition = buttonUpPosition;
    }

    private void Update()
    {
    }

    private void Destroy()
    {
        if (button)
        {
            button.touchEventDelegate -= Touched;
        }
    }

    public void Touched(int iTouchIndex, TouchType iTouchType, Vector3 iPosition)
    {
        if (iTouchType == TouchType.Began)
        {
            Tap();
            button.transform.localPosition = buttonDownPosition;
        }
        else if (iTouchType == TouchType.Ended)
        {
            button.transform.localPosition = buttonUpPosition;
        }
    }

    private void GetNewMonster()
    {
        // Cycles 1 → 3 → 2 → 1 and always stays within 1..3; for example, from 2 the result is (2
        // + 1) % 3 + 1 = 1.
        currentMonster = (currentMonster + 1) % 3 + 1;
        // Integer range, so each monster takes 10 to 14 taps.
        monsterDamage = Random.Range(10, 15);
    }

    private void Tap()
    {
        // Taps are ignored while the Death animation is playing.
        if (tapTitansLWF.currentAnimation != "Death")
        {
            tapTitansLWF.ClearQueue();

            monsterDamage -= 1f;
            if (monsterDamage <= 0)
            {
                // The next monster is chosen before Death plays, so the idle animation queued
                // below already belongs to it.
                GetNewMonster();
                tapTitansLWF.PlayAnimation("Death", LWFAnimationClipType.PlayOnce, 0);
            }
            else
            {
                // Steps through the attacks as 5 → 2 → 4 → 1 → 3 → 5, always staying within 1..5.
                currentAttack = (currentAttack + 1) % 5 + 1;
                tapTitansLWF.PlayAnimation("Enemy" + currentMonster + "_Attack" + currentAttack, LWFAnimationClipType.PlayOnce, 0);
            }

            tapTitansLWF.QueueAnimation("Enemy" + currentMonster + "_Idle", LWFAnimationClipType.Loop, 0);
        }
    }
}

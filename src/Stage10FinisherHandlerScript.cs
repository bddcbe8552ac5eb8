/*
 * Adds a dragon-fire effect to the boss finisher at one step and keeps the finisher sprite drawn
 * in front of it. The script listens to three finisher events on the game controller. When action
 * group 3 has one action left, it spawns the effect and pulls the sprite to z = -1.1. When the
 * finisher is done, it returns the sprite to z = 0, and the started event does nothing.
 */
using UnityEngine;

public class Stage10FinisherHandlerScript : MonoBehaviour
{
    public GameObject dragonFirePS;

    private void Start()
    {
        Singleton<GameController>.instance.BossFinisherActionCompleted += FinisherActionCompleted;
        Singleton<GameController>.instance.BossFinisherStarted += FinisherStarted;
        Singleton<GameController>.instance.BossFinisherDone += FinisherDone;
    }

    private void OnDestroy()
    {
        // Removes each of the three handlers that Start added.
        Singleton<GameController>.instance.BossFinisherActionCompleted -= FinisherActionCompleted;
        Singleton<GameController>.instance.BossFinisherStarted -= FinisherStarted; 
        Singleton<GameController>.instance.BossFinisherDone -= FinisherDone; 
    }

    private void FinisherActionCompleted(int actionGroup, int actionsLeftInGroup)
    {
        // Triggers on the event where group 3 reports exactly one action left.
        if(actionGroup==3 && actionsLeftInGroup==1)
        {
            Debug.LogError("actionGroup:"+actionGroup+" actionsLeftInGroup:"+actionsLeftInGroup);
            Vector3 newPos = new Vector3(-3.63f, -0.57f, -1f);
            // On iPad the effect spawns lower and further right.
            if(GameModel.IsIPad())
                newPos = new Vector3(-3.08f, -2.5f, -1f);
            GameObject fireballEffect = (GameObject) Instantiate(dragonFirePS, newPos, new Quaternion (0,0,0,0));

            //necessary so we see the LWFs burst infront of the particles and not behind
            Vector3 lwfPos = Singleton<FinisherController>.instance.finisherLWF.transform.localPosition;
            lwfPos.z = -1.1f;
            Singleton<FinisherController>.instance.finisherLWF.transform.localPosition = lwfPos;
        }

    }

    private void FinisherStarted()
    {
    }

    private void FinisherDone()
    {
        //necessary so we see the burst of pieces after a finisher
        Vector3 lwfPos = Singleton<FinisherController>.instance.finisherLWF.transform.localPosition;
        lwfPos.z = 0;
        Singleton<FinisherController>.instance.finisherLWF.transform.localPosition = lwfPos;
    }

}

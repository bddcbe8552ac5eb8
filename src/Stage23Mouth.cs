/*
 * Shared gate for the three mouth features: an action may start only when drilling, biting and
 * mouthwash are all idle.
 */
using UnityEngine;

public class Stage23Mouth : MonoBehaviour
{
    public Stage23DentistDrill dentistDrill;
    public Stage23BiteScript biteScript;
    public Stage23Mouthwash mouthwashScript;

    public bool CanDoAction()
    {
        return !dentistDrill.isDrilling && !biteScript.isBiting && !mouthwashScript.isMouthwashed;
    }
}

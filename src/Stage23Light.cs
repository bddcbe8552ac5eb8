/*
 * Every 10 to 15 s, glides the light over 0.5 s to one of three marked positions, chosen so it
 * never targets the mark it is already sitting on.
 */
using UnityEngine;
using System.Collections;

public class Stage23Light : MonoBehaviour
{
    public Transform lightPos1;
    public Transform lightPos2;
    public Transform lightPos3;

    void Start()
    {
        StartCoroutine(MoveLightLoop());
    }

    private IEnumerator MoveLightLoop()
    {
        while (true)
        {
            // The float overload gives any duration between 10 and 15 s.
            yield return new WaitForSeconds(UnityEngine.Random.Range(10.0f, 15.0f));
            MoveLight();
        }
    }

    private void MoveLight()
    {
        Transform newPos;
        // One half of the choices picks between marks 1 and 2, the other half between 3 and 2. The
        // light goes to 1 or 3 unless it is already there, in which case it goes to 2. For
        // example, from mark 2 the second branch picks mark 3.
        if (UnityEngine.Random.value <= 0.5f)
        {
            // Vector3 == allows only a tiny tolerance, so this matches only once a move has fully
            // arrived.
            if (gameObject.transform.localPosition == lightPos1.transform.localPosition)
            {
                newPos = lightPos2.transform;
            }
            else
            {
                newPos = lightPos1.transform;
            }
        }
        else
        {
            if (gameObject.transform.localPosition == lightPos3.transform.localPosition)
            {
                newPos = lightPos2.transform;
            }
            else
            {
                newPos = lightPos3.transform;
            }
        }
        Utils.MoveTo(gameObject, newPos.localPosition, 0.5f);
    }
}

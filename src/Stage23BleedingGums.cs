/*
 * At intervals, plays a blood particle effect on either the top or the bottom gums, chosen 50/50,
 * at a random point from that side's positions. The effect stays active for bleedTime seconds.
 * Each wait in the loop is always longer than bleedTime, so one burst ends before the next begins.
 */
using UnityEngine;
using System.Collections;

public class Stage23BleedingGums : MonoBehaviour
{
    public ParticleSystem bloodyGumsPSTop;
    public ParticleSystem bloodyGumsPSBottom;
    public Transform[] topBloodPositions;
    public Transform[] bottomBloodPositions;
    public float bleedTime = 5;

    void Start()
    {
        StartCoroutine(BleedLoop());
    }

    public IEnumerator BleedLoop()
    {
        while (true)
        {
            // The integer overload gives 5 to 9 s; with bleedTime 5 that means a gap of 10 to 14
            // s.
            yield return new WaitForSeconds(Random.Range(5, 10) + bleedTime);
            StartCoroutine(BleedGums());
        }
    }

    public IEnumerator BleedGums()
    {
        if (Random.value < 0.5f)
        {
            bloodyGumsPSTop.gameObject.SetActive(true);
            bloodyGumsPSTop.Play();
            // The position array must not be empty, since Range(0, 0) returns 0 and indexing would
            // then fail.
            Vector3 newPos = topBloodPositions[Random.Range(0, topBloodPositions.Length)].position;
            // Only x and y come from the chosen point; the effect keeps its own z.
            bloodyGumsPSTop.transform.position = new Vector3(newPos.x, newPos.y, bloodyGumsPSTop.transform.position.z);
            yield return new WaitForSeconds(bleedTime);
            bloodyGumsPSTop.gameObject.SetActive(false);
        }
        else
        {
            bloodyGumsPSBottom.gameObject.SetActive(true);
            bloodyGumsPSBottom.Play();
            Vector3 newPos = bottomBloodPositions[Random.Range(0, bottomBloodPositions.Length)].position;
            bloodyGumsPSBottom.transform.position = new Vector3(newPos.x, newPos.y, bloodyGumsPSBottom.transform.position.z);
            yield return new WaitForSeconds(bleedTime);
            bloodyGumsPSBottom.gameObject.SetActive(false);
        }
    }
}

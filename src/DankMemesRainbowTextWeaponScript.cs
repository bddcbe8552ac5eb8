/*
 * Shows a random meme word near its spawn point, tilted and wobbling, with its colour cycling.
 * InitWeapon picks the text, offsets the position, and starts both coroutines. The first body-part
 * trigger attacks the boss once.
 */
using UnityEngine;
using System.Collections;

public class DankMemesRainbowTextWeaponScript : WeaponScript {
    public tk2dTextMesh memeText;

    public string[] texts = new string[] {"REKT", "N0 SC0PE", "U wot M8", "xXx_BOSS_xXx", "MFW B0SS", "1337", "H4X", "GET REKT", "Sample Text", "MLG", "aww yeah", "ayy", "AaaAaaaay", "LMAO", "PWNT", "2 Spoops 3 me", "Still pwned U", "U mad bro?", "4 + 16 = 20 "};

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);

        // The integer Random.Range leaves out its upper bound, so any index into texts can be
        // picked.
        memeText.text = texts[Random.Range(0, texts.Length)];
        // Offset by up to 4 units in X and Y, inside a disc around the spawn point.
        transform.position = transform.position + (4.0f * (Vector3)Random.insideUnitCircle);

        StartCoroutine(CycleColour());
        memeText.gameObject.transform.rotation = Quaternion.Euler(Random.Range(-25.0f, 25.0f) * Vector3.forward);
        StartCoroutine(WobbleText(Random.Range(-10.0f, 10.0f), Random.Range(0.8f, 2.0f)));
    }

    private IEnumerator WobbleText(float wobbleAmount, float wobbleSpeed) {
        // The base angle comes from the weapon's own transform, while the rotation is written to
        // the text object.
        Vector3 startRotation = transform.rotation.eulerAngles;

        float wobbleTime = 0.1f;
        float wobbleTimer = 0.0f;

        while (wobbleTimer < wobbleTime)
        {
            float percent = wobbleTimer / wobbleTime;
            memeText.gameObject.transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
            wobbleTimer += wobbleSpeed * Time.deltaTime;
            yield return null;
        }

        wobbleTimer = wobbleTime;
        while (wobbleTimer > -wobbleTime)
        {
            float percent = wobbleTimer / wobbleTime;
            memeText.gameObject.transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
            wobbleTimer -= wobbleSpeed * Time.deltaTime;
            yield return null;
        }

        wobbleTimer = -wobbleTime;
        while (wobbleTimer < 0.0f)
        {
            float percent = wobbleTimer / wobbleTime;
            memeText.gameObject.transform.rotation = Quaternion.Euler(startRotation + (percent * wobbleAmount * Vector3.forward));
            wobbleTimer += wobbleSpeed * Time.deltaTime;
            yield return null;
        }
        StartCoroutine(WobbleText(wobbleAmount, wobbleSpeed));
    }

    private IEnumerator CycleColour() {
        // The channels start at (255, 17, 17) and always stay between 17 and 255.
        int[] rgbColour = new int[3];
        rgbColour[0] = 255;
        rgbColour[1] = 17;
        rgbColour[2] = 17;

        // Each pass moves 17 per frame from one channel to the next: 0 to 1, 1 to 2, then 2 back
        // to 0. It makes 14 steps per pass, for example channel 0 from 255 down to 17, so a full
        // loop takes 42 frames.
        for (int decColour = 0; decColour < 3; decColour++) {
            int incColour = decColour == 2 ? 0 : decColour + 1;
            for (int i = 17; i < 255; i += 17) {
                rgbColour[decColour] -= 17;
                rgbColour[incColour] += 17;
                // Red comes from index 0, green from index 2 and blue from index 1.
                Color one = new Color(rgbColour[0]/255.0f, rgbColour[2]/255.0f, rgbColour[1]/255.0f);
                memeText.color = (one);
                yield return null;
            }
        }
        StartCoroutine(CycleColour());
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "BodyPart") {
            AttackBoss (collider.gameObject.GetComponent<BodyPart> (), transform.position);
		    // The collider is turned off right after the hit, so one text damages the boss at most
		    // once.
		    this.collider.enabled = false;
        }
    }
}

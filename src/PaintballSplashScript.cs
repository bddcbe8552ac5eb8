/*
 * On start, shows one random splash variant, built from the base name plus 0, 1 or 2, since
 * Random.Range with ints excludes the maximum.
 */
using UnityEngine;

public class PaintballSplashScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
        int splashCount = SPLASHES_COUNT;
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        sprite.SetSprite(spriteNameBase + Random.Range(0, splashCount));
    }

    public string spriteNameBase = "PaintballSplash";
    private int SPLASHES_COUNT = 3;
		
}

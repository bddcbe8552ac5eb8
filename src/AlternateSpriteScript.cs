/*
 * Cross-fades two sprites by swinging sprite1's alpha back and forth between 0 and 1 each frame,
 * while sprite2 stays fully opaque.
 */
using UnityEngine;

public class AlternateSpriteScript : MonoBehaviour 
{
    public tk2dBaseSprite sprite1;
    public tk2dBaseSprite sprite2;
    
    private float alpha = 1.0f;
    private bool countDown = true;
	/// <summary>
	/// Seconds per half-cycle: with 2, alpha falls from 1 to 0 over two seconds and climbs back
	/// over the next two.
	/// </summary>
	public float alternateSpeed = 1.0f;

	private Color sprite1Col = Color.white;
	private Color sprite2Col = Color.white;

    void Start()
    {        
        if (sprite1 != null)
        {
			sprite1Col.a = alpha;
			sprite1.color = sprite1Col;            
        }
        if (sprite2 != null)
        {	
			sprite2Col.a = 1.0f;
			sprite2.color = sprite2Col;
        }
    }
	
	void Update()
	{
		if (countDown)
            alpha -= Time.deltaTime / alternateSpeed;
        else
            alpha += Time.deltaTime / alternateSpeed;

        // Clamping at each end also flips the direction, so alpha never leaves the 0 to 1 range.
        if (alpha <= 0.0f)
        {
            alpha = 0.0f;
            countDown = false;
        }
        else if (alpha >= 1.0f)
        {
            alpha = 1.0f;
            countDown = true;
        }

        if (sprite1 != null)
        {
			sprite1Col.a = alpha;
			sprite1.color = sprite1Col;
        }
	}
}

/*
 * Puddle left by the diarrhea gun: it picks one of three sprites, splatters whenever a boss part
 * enters it, and after 10 s fades over one second and destroys itself. A foot stepping in gets a
 * 50% chance of carrying an attached object.
 */
using UnityEngine;
using System.Collections;

public class DiarrheaGunPuddleScript: MonoBehaviour {
	private float MAX_FADE_TIME = 1f;

	public tk2dSprite puddleSprite;
	public GameObject splatPS;
	private Color curColor = Color.white;

    public GameObject attachObject;

	private void Start() {
		puddleSprite.SetSprite("DiarrheaPuddle" + Random.Range(1, 4));
		StartCoroutine("FadeOutPuddle");
	}

	private void OnTriggerEnter(Collider collider) {
		if(collider.tag.Equals(GameConstants.TAG_BODY_PART)){
			// The splat keeps the puddle's height but takes the part's x, and sits 0.05 closer to
			// the camera.
			Vector3 splatPos = this.transform.position;
			splatPos.x = collider.transform.position.x;
			splatPos.z -= 0.05f;
			Instantiate(splatPS, splatPos, Quaternion.identity);

            BodyPart part = collider.GetComponent<BodyPart>();
            if(part != null){
                if(part.bossScript.leftFoot == part || part.bossScript.rightFoot == part){	// if left or right footprint	
                    if(Random.value <= 0.5f){
                        part.AttachGameObject(
                            ((GameObject) Instantiate(attachObject, 
                                                      part.transform.position + new Vector3(Random.Range(-0.1f,0.1f),Random.Range(-0.1f,0.1f),-1),
                                                      Quaternion.identity)), false
       						);
                    }
                }
            }
		}
	}

	private IEnumerator FadeOutPuddle() {
		yield return new WaitForSeconds(10f);
		float fadeTime = MAX_FADE_TIME;
		while(fadeTime > 0) {
			// Alpha falls from 1 toward 0 with the remaining time while the colour itself stays
			// white.
			curColor.a = fadeTime / MAX_FADE_TIME;
			puddleSprite.color = curColor;
			fadeTime -= Time.deltaTime;
			yield return null;
		}
		Destroy(this.gameObject);
	}

}

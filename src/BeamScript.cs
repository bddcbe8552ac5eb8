/*
 * Pushes a boss caught in the teleporter beam upward. Once its head nears the teleporter, the boss
 * is hidden and pinned into one of two glass containers. The container is picked at random,
 * falling back to the other one when the first already shows a boss. canTeleport is cleared on a
 * capture, so one beam captures at most one boss.
 */
using UnityEngine;

public class BeamScript : MonoBehaviour {
	public bool canTeleport;
	public TeleporterScript teleporter;
	public GlassContainerScript glassContainer;
	public GlassContainerScript glassContainer2;
	
	private Vector3 teleporterPos;
	private Vector3 upVelocity = new Vector3(0, 5, 0);
	
	void Start(){
		teleporterPos = teleporter.transform.position;
	}

	public void OnTriggerStay(Collider iCollider){
		if(canTeleport){
			if(iCollider.tag == GameConstants.TAG_BODY_PART){
				// Skipped entirely when both containers are already showing a boss.
				if(!glassContainer.showBoss || !glassContainer2.showBoss){
					BossScript boss = iCollider.GetComponentInParent<BossScript>();
					
					if(boss && !boss.isHidding){
						boss.head.GetComponent<Rigidbody>().velocity = upVelocity;
						
						// The capture triggers once the head is less than 2 units below the
						// teleporter.
						if(boss.head.transform.position.y > teleporterPos.y - 2){
							canTeleport = false;
							boss.HideBoss();
							
							if(Random.value >= 0.5f){
								if(!glassContainer.showBoss){
									boss.Pin(glassContainer.GetComponent<Rigidbody>(), true);
									glassContainer.ShowBoss(boss);
								}
								else{
									boss.Pin(glassContainer2.GetComponent<Rigidbody>(), true);
									glassContainer2.ShowBoss(boss);
								}
							}
							else{
								if(!glassContainer2.showBoss){
									boss.Pin(glassContainer2.GetComponent<Rigidbody>(), true);
									glassContainer2.ShowBoss(boss);
								}
								else{
									boss.Pin(glassContainer.GetComponent<Rigidbody>(), true);
									glassContainer.ShowBoss(boss);
								}
							}
							
							teleporter.StopBeamEarly();
						}
					}
				}
			}
		}
	}
}

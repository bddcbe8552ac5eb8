/*
 * Forwards particle hits on boss body parts to the linked vomit script, and plays an impact sound
 * on every particle collision.
 */
using UnityEngine;

public class Stage20VomitParticle : MonoBehaviour
{
		public Stage20VomitScript vomitScript;

		private void OnParticleCollision (GameObject other)
		{
		if (other.tag == GameConstants.TAG_BODY_PART && vomitScript != null) {
			vomitScript.VomitOnBoss (other);
		}
		AudioController.instance.PlaySound(SoundEnum.Impact15);
		}
}

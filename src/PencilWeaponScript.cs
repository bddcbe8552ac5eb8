/*
 * Pencil projectile that reports boss body-part hits to its PencilWeaponManager and controls its
 * trail tint. The trail is hidden on impact unless the manager is in its reward window, and
 * ResetTrail recolors it. On recycling, the pencil unregisters its hit so the manager's limb flags
 * stay accurate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PencilWeaponScript : ProjectileWeaponScript {
	
	private PencilWeaponManager pencilManager;
	/// <summary>
	/// Set on a registered hit and cleared by ClearTrail or recycling, so RemoveBodyPart runs at
	/// most once per hit.
	/// </summary>
	private bool collidedWithBody = false;
	private BodyPartType collidedPart = BodyPartType.Body;

	public void SetUpManager(PencilWeaponManager pencilManager) {
		this.pencilManager = pencilManager;
	}

	protected override void SetAlternateImage() {
		base.SetAlternateImage();

		StartCoroutine(ResetTrail());
	}

	protected override void OnCollisionEnter(Collision collision) {
		base.OnCollisionEnter(collision);

		bool createExplosion = true;
		if (collision.gameObject.tag == GameConstants.TAG_BODY_PART) {
			BodyPart bodypart = collision.collider.GetComponent<BodyPart>();
			if (bodypart != null && pencilManager != null) {
				pencilManager.AddBodyPartHit(bodypart.bodyPartType, this);
				// This is read after AddBodyPartHit, so the hit that completes all four limbs
				// already sees false and keeps its freshly recolored trail.
				createExplosion = pencilManager.removeTrail;
				collidedWithBody = true;
				collidedPart = bodypart.bodyPartType;
			}
		}
		if (createExplosion) {
			TrailRenderer pencilTrail = gameObject.GetComponent<TrailRenderer>();
			if (pencilTrail != null) {
				Material pencilMaterial = pencilTrail.material;
				pencilMaterial.SetColor("_TintColor", new Color(0f, 0f, 0f, 0f));
			}
		}
	}
	
	public IEnumerator ResetTrail() {
		TrailRenderer pencilTrail = gameObject.GetComponent<TrailRenderer>();
		if (pencilTrail != null) {
			// The tint follows the chosen sprite: Pencil1 gives yellow, Pencil3 red, and any other
			// sprite blue.
			if (alternateImageSprite.spriteId == alternateImageSprite.GetSpriteIdByName("Pencil1")) {
				Material pencilMaterial = pencilTrail.material;
				pencilMaterial.SetColor("_TintColor", new Color(1f, 1f, 0f));
			} else if (alternateImageSprite.spriteId == alternateImageSprite.GetSpriteIdByName("Pencil3")) {
				Material pencilMaterial = pencilTrail.material;
				pencilMaterial.SetColor("_TintColor", new Color(1f, 0f, 0f));
			} else {
				Material pencilMaterial = pencilTrail.material;
				pencilMaterial.SetColor("_TintColor", new Color(0f, 0f, 1f));
			}
		}

		float trailTime = pencilTrail.time;
		// Zeroing the trail time for one frame drops the points already drawn, and the original
		// length is then restored.
		pencilTrail.time = 0.0f;
		yield return 0;
		pencilTrail.time = trailTime;
	}
	
	public void ClearTrail() {
		TrailRenderer pencilTrail = gameObject.GetComponent<TrailRenderer>();
		if (pencilTrail != null) {
			Material pencilMaterial = pencilTrail.material;
			pencilMaterial.SetColor("_TintColor", new Color(0f, 0f, 0f, 0f));
		}
		// The manager clears its lists right after calling this, so dropping the flag stops
		// OnRecycle from removing an entry that is already gone.
		collidedWithBody = false;
	}
	
	protected override void OnRecycle() {
		base.OnRecycle();

		if (collidedWithBody && pencilManager != null) {
			pencilManager.RemoveBodyPart(collidedPart, this);
			collidedWithBody = false;
		}
	}
}

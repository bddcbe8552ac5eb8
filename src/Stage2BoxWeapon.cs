/*
 * Dresses a thrown cart box from its id: front, back and side label use the numbered sprite names,
 * and ids 6 and above also get the blue side, top and bottom.
 */
using UnityEngine;

public class Stage2BoxWeapon : WeaponScript {

	public tk2dSprite frontSprite;
	public tk2dSprite backSprite;
	public tk2dSprite sideLabelSprite;
	public tk2dSprite sideSprite;
	public tk2dSprite topSprite;
	public tk2dSprite bottomSprite;

	public void InitializeSprites(int boxID) {
		frontSprite.SetSprite ("Stage2_Cart" + boxID + "Front");
		backSprite.SetSprite ("Stage2_Cart" + boxID + "Back");
		sideLabelSprite.SetSprite ("Stage2_Cart" + boxID + "Side");

		if (boxID >= 6) {
			sideSprite.SetSprite ("Stage2_CartBlueSide");
			topSprite.SetSprite ("Stage2_CartBlueTop");
			bottomSprite.SetSprite ("Stage2_CartBlueTop");
		}
	}

}

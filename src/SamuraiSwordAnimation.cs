/*
 * Five sword animation choices, Anim1 through Anim5, valued 0 to 4.
 */
using UnityEngine;

public enum SamuraiSwordAnimation
{
	Anim1,
	Anim2,
	Anim3,
	Anim4,
	Anim5
}

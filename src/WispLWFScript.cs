/*
 * LWF sprite subtype for wisps, adding no behaviour of its own.
 */
using UnityEngine;

public class WispLWFScript : LWFSprite {
}

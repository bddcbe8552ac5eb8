using UnityEngine;

// NOTE: all coding done in SnowmanScript
public class SnowmanLWFScript : LWFSprite {
}

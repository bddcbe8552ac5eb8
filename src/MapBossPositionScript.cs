/*
 * Marks a map waypoint: next stop, facing, and seconds to hold.
 */
using UnityEngine;

public class MapBossPositionScript : MonoBehaviour {
	public MapBossPositionScript walkTo;
	public enum FaceDirection {Left, Right, Either, Space};
	public FaceDirection direction;
	public float holdTime = -1;
}

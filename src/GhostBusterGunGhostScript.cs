/*
 * An empty MonoBehaviour with no fields or methods; it only gives the component a type to attach.
 */
using UnityEngine;

public class GhostBusterGunGhostScript : MonoBehaviour {
}

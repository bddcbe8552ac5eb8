/*
 * Callback signature that receives a ServerResponse result and returns nothing.
 */
using UnityEngine;

public delegate void RequestFinishedDelegate(ServerResponse result);

/*
 * Delegate type for a callback that takes one string and returns a string.
 */
using UnityEngine;

public delegate string PathFromGUIDDelegate(string path);

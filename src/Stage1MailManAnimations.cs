/*
 * Single-member enum; Enter is 0 and therefore also the default value.
 */
using UnityEngine;

public enum Stage1MailManAnimations
{
	Enter
}

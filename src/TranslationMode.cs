/*
 * Two translation directions; Normal is 0 and therefore the default value.
 */
using UnityEngine;

public enum TranslationMode
{
	Normal,
	Inverted
}

/*
 * ScriptableObject asset holding a pixels-per-unit setting whose default is 100.
 */
using UnityEngine;

public class Shapes2DPrefs : ScriptableObject
{
	public float pixelsPerUnit = 100;
}

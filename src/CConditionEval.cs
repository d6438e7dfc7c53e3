/*
 * Declares an empty serializable asset type with no fields or behaviour.
 */
using UnityEngine;

[System.Serializable]
public class CConditionEval : ScriptableObject
{
	public CConditionEval ()
	{
	}
}

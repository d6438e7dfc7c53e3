/*
 * Asset holding two string lists: animation event names and facial animation event names.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CAnimationEvents : ScriptableObject
{
	public List<string> m_AnimEvents;
	
	public List<string> m_FacialAnimEvents;
	
}

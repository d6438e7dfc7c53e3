/*
 * Asset holding one debug flag: its key, on/off value and display text.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CDebugSetting : ScriptableObject
{
	public string		m_Key;
	
	public bool			m_bFlag;

	public String 		m_Display;

}

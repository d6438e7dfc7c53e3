/*
 * Asset of health tuning numbers: miss penalty, success and sustain gains, starting health.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CDifficultySetting : ScriptableObject
{
	//HEALTH BARS
	public float		m_HealthHitOnMiss;
	
	
	public float		m_HealthGainOnSuccess;
	
	public float		m_HealthGainOnSustainNote;
	
	public float		m_NewGameHealthLevel;
	
}

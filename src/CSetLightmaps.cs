/*
 * At start, pairs each near lightmap with the far one at the same index and installs them, with
 * the light probes, into the scene's lightmap settings.
 */
using UnityEngine;

public class CSetLightmaps : MonoBehaviour 
{	
	public Texture2D[] m_LightmapTexturesNear;
	public Texture2D[] m_LightmapTexturesFar;
	public LightProbes m_LightProbeData;
	
	private LightmapData[] m_LightMapData;
	
	void Start () 
	{		
		m_LightMapData = new LightmapData[m_LightmapTexturesNear.Length];
		for( int i=0; i<m_LightmapTexturesNear.Length; i++ )
		{
			m_LightMapData[i] = new LightmapData();
			
			m_LightMapData[i].lightmapNear = m_LightmapTexturesNear[i];
			// The far array must be at least as long as the near array, or this index throws.
			m_LightMapData[i].lightmapFar = m_LightmapTexturesFar[i];
		}	
		
		SetLightmaps();
	}
	
	public void SetLightmaps()
	{
		LightmapSettings.lightmaps = m_LightMapData;
		LightmapSettings.lightProbes = m_LightProbeData;
	}
}

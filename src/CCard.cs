/*
 * Card asset data: type, rarity, album, ability with its numeric values, owned count, newness and
 * the streamed image filename, stored as a ScriptableObject.
 */
using UnityEngine;

[System.Serializable]
public class CCard : ScriptableObject 
{	public enum eRarity 	{COMMON=0,UNCOMMON=1,RARE=2,VERY_RARE=3,LEGENDARY=4};	
	public enum eAlbumId
	{  	FREE=0,STARTER_PACK=1,PACK01=2,PACK02=3,PACK03=4,PACK04=5,PACK05=6,PACK06=7,
	    PACK07=8,PACK08=9,PACK09=10,PACK10=11
	}
	

	public enum eType{HEALTH=0,SCORE=1,COIN=2,DARK=3,EMPTY_SLOT=4};
	
	public	eType					m_Type		=eType.HEALTH;
	public	eRarity					m_Rarity	=eRarity.COMMON;
	public	eAlbumId				m_AlbumId	=eAlbumId.FREE;
	
	public	int						m_BoopCount	=0;
			
    public string					m_CardName;
    public string					m_Description;
    public CAchievement				m_Achievement;

	/// <summary>
	/// CDeckStatsDisplay shows m_Val02 once the card's achievement is completed and m_Val01 before
	/// that. m_Base is the second number in the ability text, such as a threshold or an interval.
	/// </summary>
	public float					m_Val01		=0.0f;
	public float					m_Val02		=0.0f;
	public float					m_Base		=0.0f;
	
	public enum eAbility 
	{	DARK_BLEED=0,COIN_BONUS=1,SCORE_PTS_BONUS=2,COIN_BOOP_COINS=3,SCORE_BOOP_PTS=4,
		COIN_GAMBLER=5,DARK_DOUBLE_DAMAGE=6,HEALTH_REGEN=7,DARK_HEALTH_CHOP=8,COIN_LIFE_COINS=9,
		SCORE_PERCENTAGE_PTS=10,SCORE_COMBO_BOOST=11,DARK_COMBO_POISON=12,
		HEALTH_PROTECT=13,HEALTH_CHUNK=14,HEALTH_2ND_CHANCE=15,				
		/// <summary>
		/// Equals 16, the number of abilities. CDeckStatsDisplay uses an ability's value as an
		/// index into its icon array.
		/// </summary>
		TOTAL_ABILITIES
	};
	
	public eAbility 	m_Ability		=eAbility.DARK_BLEED;
    public float    	m_CooldownTime;
	private float		m_Timer			=0.0f;
	
	/// <summary>
	/// Zero means the card is not owned. Displays then show the empty-slot or locked look and hide
	/// the new label; the detail meter fills one segment per count.
	/// </summary>
	public int			m_Count			=0;
	public bool			m_bIsNew;
	public string		m_BoostDescription;
	public string		m_ParseId;
	/// <summary>
	/// Loaded as this name plus ".bytes" under the streaming assets path. An empty name skips
	/// loading.
	/// </summary>
	public string		m_StreamedFilename;
	public bool			m_bPlayed		=false;
	public bool			m_bDoNotCount	=false;
	public Color		m_UnlockedColor	=new Color(1,1,1,1);
	
}

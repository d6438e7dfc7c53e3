/*
 * Shows the one argument popup that fits a sequence event's kind and preselects the event's
 * current first argument. ShowArguments first hides every popup, then switches on the event kind.
 * Most kinds activate a fixed popup. The environment kind and the three character animation kinds
 * refill the shared animation popup from the matching animation-event list before showing it. All
 * seven popup fields must be assigned, since HideAll touches each one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CDesignerEventArguments : MonoBehaviour 
{
	// Assign in inspector
	public UIPopupList m_ArgHeartPositions;
	public UIPopupList m_ArgCoinPositions;
	public UIPopupList m_ArgNotePositions;
	public UIPopupList m_ArgAnimations;
	public UIPopupList m_ArgParticleFX;
	public UIPopupList m_ArgGameEvents;
	public UIPopupList m_ArgTutorialEvents;
	
	private void HideAll()
	{
		NGUITools.SetActive(m_ArgHeartPositions.gameObject, false);
		NGUITools.SetActive(m_ArgCoinPositions.gameObject, false);
		NGUITools.SetActive(m_ArgNotePositions.gameObject, false);
		NGUITools.SetActive(m_ArgAnimations.gameObject, false);
		NGUITools.SetActive(m_ArgParticleFX.gameObject, false);
		NGUITools.SetActive(m_ArgGameEvents.gameObject, false);
		NGUITools.SetActive(m_ArgTutorialEvents.gameObject, false);
	}

	/// <summary>
	/// Rebuilds the animation popup's items from the given list, so its choices always belong to
	/// the event's target. The event's m_Arg01 is applied as the value only after the items are
	/// refilled.
	/// </summary>
	private void SetPopupAnimationData(CTrackSeqData.CEvent pEvent, CAnimationEvents pAnimEvents)
	{
		List<string> events = pAnimEvents.m_AnimEvents;
		UIPopupList popUp = m_ArgAnimations.GetComponent<UIPopupList>();
		if (popUp)
		{
			popUp.items.Clear();
		}

		foreach (string e in events)
		{
			popUp.items.Add(e);
		}

		NGUITools.SetActive(m_ArgAnimations.gameObject, true);
		m_ArgAnimations.value = pEvent.m_Arg01;
	}

	public void ShowArguments(CTrackSeqData.CEvent pEvent)
	{
		HideAll();

		// Event kinds with no case leave every popup hidden.
		switch (pEvent.m_Event)
		{
			case CTrackSeqData.CEvent.eEvent.HEART:
				NGUITools.SetActive(m_ArgHeartPositions.gameObject, true);
				m_ArgHeartPositions.value = pEvent.m_Arg01;
				break;
			case CTrackSeqData.CEvent.eEvent.COIN:
				NGUITools.SetActive(m_ArgCoinPositions.gameObject, true);
				m_ArgCoinPositions.value = pEvent.m_Arg01;
				break;				
			case CTrackSeqData.CEvent.eEvent.NOTE:
				NGUITools.SetActive(m_ArgNotePositions.gameObject, true);
				m_ArgNotePositions.value = pEvent.m_Arg01;
				break;
			case CTrackSeqData.CEvent.eEvent.ANIM_ENV:
				SetPopupAnimationData(pEvent, GameManager.Instance.m_EnvAnimEvents);
				break;
			case CTrackSeqData.CEvent.eEvent.ANIM_BETTY:
				// Entries 0, 1 and 2 of m_PlayerAnimEvents serve the three character animation
				// kinds, so that list needs at least three entries.
				SetPopupAnimationData(pEvent, GameManager.Instance.m_PlayerAnimEvents[0]);
				break;
			case CTrackSeqData.CEvent.eEvent.ANIM_BIMBO:
				SetPopupAnimationData(pEvent, GameManager.Instance.m_PlayerAnimEvents[1]);
				break;
			case CTrackSeqData.CEvent.eEvent.ANIM_OLDMAN:
				SetPopupAnimationData(pEvent, GameManager.Instance.m_PlayerAnimEvents[2]);
				break;
			case CTrackSeqData.CEvent.eEvent.PARTICLES:
				NGUITools.SetActive(m_ArgParticleFX.gameObject, true);
				m_ArgParticleFX.value = pEvent.m_Arg01;
				break;
			case CTrackSeqData.CEvent.eEvent.GAME:
				NGUITools.SetActive(m_ArgGameEvents.gameObject, true);
				m_ArgGameEvents.value = pEvent.m_Arg01;
				break;
			case CTrackSeqData.CEvent.eEvent.TUTORIAL:
				NGUITools.SetActive(m_ArgTutorialEvents.gameObject, true);
				m_ArgTutorialEvents.value = pEvent.m_Arg01;
				break;
		}
	}
}

using UnityEngine;

public class CControllerNavigation : MonoBehaviour
{
	 public GameObject[] m_Buttons;
	 public GameObject m_CancelButton;
	private GameObject m_CurrentSelection;
	public int m_Cursor;

	public bool m_bBackButtonExitsApp;


	void Start()
	{		
		Navigate (0);
	}

	void Navigate(int posAdj)
	{
		if( m_Buttons != null && m_Buttons.Length > 0 )		
		{
			SetButtonActive (m_CurrentSelection, false);
			m_Cursor +=posAdj;
			if (m_Cursor < 0) 
			{
				m_Cursor = m_Buttons.Length-1;
			}
			
			if (m_Cursor >= m_Buttons.Length) 
			{
				m_Cursor = 0;
			}
			
			Debug.Log("Navigate:"+m_Buttons[m_Cursor]);
			SetButtonActive (m_Buttons[m_Cursor], true);
		}

	}

	void SetButtonActive(GameObject pObj, bool bActive)
	{
		if( pObj )
		{
			UIButton pButton=pObj.GetComponent<UIButton>();
			if( pButton )
			{
				pButton.SendMessage("OnHover",bActive,SendMessageOptions.DontRequireReceiver);
			}
			if( bActive )
			{
				m_CurrentSelection = pObj;
			}
		}
	}

	void Select()
	{
		CSwitchPanelAdditiveScene pSwitch =m_Buttons[m_Cursor].GetComponent<CSwitchPanelAdditiveScene>();
		if( pSwitch )
		{
			Debug.Log("Select:"+m_Buttons[m_Cursor]);
			pSwitch.SendMessage ("OnClick");
		}
	}

	void Cancel()
	{
		if( m_CancelButton )
		{
			CSwitchPanelAdditiveScene pSwitch=m_CancelButton.GetComponent<CSwitchPanelAdditiveScene>();
			if( pSwitch )
			{
				Debug.Log("Cancel:"+m_CancelButton);
				pSwitch.SendMessage ("OnClick");
			}
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.LeftArrow)) 
		{
			Navigate(-1);
		}

		if (Input.GetKeyDown (KeyCode.RightArrow)) 
		{
			Navigate(1);
		}

		bool bSelection=false;
		if( Input.GetKeyDown( KeyCode.JoystickButton0 ) )
		{
			bSelection=true;
		}
		if (Input.GetKeyDown (KeyCode.Return))
		{
			bSelection=true;
		}

		if( bSelection && m_Buttons != null && m_Buttons.Length > 0 )
		{
			Select ();
		}

#if UNITY_ANDROID
		if( Application.platform == RuntimePlatform.Android )
		{
			if(Input.GetKeyDown(KeyCode.Escape) )
			{
				if( m_bBackButtonExitsApp )
				{
					Application.Quit();
				}
				else
				{
					Debug.Log ("Hit Android Back");
					Cancel ();
				}
			}
		}
#endif

		if(Input.GetKeyDown(KeyCode.Backspace ))
		{
			Debug.Log ("HitCancel");
			Cancel ();
		}
	}


}

// The one scene, built in code as Unity would load it: objects are made under inactive roots, given
// their components and inspector values, and the roots are then switched on in order, which runs
// Awake and OnEnable. Prefabs are kept under an inactive holder; assets are ScriptableObjects.
// Each group of screens has its own builder file (SceneCore, ScenePlay, SceneDesigner, ...).
using System.Collections.Generic;
using UnityEngine;

public partial class Scene
{
	// Switched on in this order at the end of Build
	readonly List<GameObject> m_Roots = new List<GameObject>();
	// Inactive holder of the prefabs
	GameObject m_Prefabs;
	// Every screen MenuManager switches (MenuManager.m_AllGameScreens)
	readonly List<GameObject> m_Screens = new List<GameObject>();
	// The screens each scene name given to Application.LoadLevel shows; a name not listed changes none
	public readonly Dictionary<string, GameObject[]> m_LevelScreens = new Dictionary<string, GameObject[]>();

	// The roots
	GameObject m_TimeGroup, m_GameManagerObj, m_TrackRoot, m_World, m_UI, m_Overlay;

	public void Build()
	{
		m_Prefabs = Obj("_Prefabs", null);
		m_Prefabs.SetActive(false);
		m_TimeGroup = Root("TimeGroupController");
		m_GameManagerObj = Root("GameManager");
		m_TrackRoot = Root("_TrackManager");
		m_World = Root("Scene3D");
		m_UI = Root("UI Root");
		m_Overlay = Obj("Panel_Overlay", m_UI);
		Add<UIPanel>(m_Overlay);

		BuildAssets();
		BuildCore();
		BuildMenus();
		BuildPlay();
		BuildDesigner();
		BuildManagers();
		BuildAchievements();
		BuildCards();
		BuildStore();
		BuildOnline();
		BuildWidgets();

		// The screens as the scene file holds them, made anew by each scene load
		foreach (GameObject screen in m_Screens)
		{
			Engine.Keep(screen);
		}
		foreach (GameObject root in m_Roots)
		{
			root.SetActive(true);
		}
	}

	/// <summary>
	/// Application.LoadLevel: a new scene starts with every screen made anew, its own screens shown
	/// and an empty back history; the managers carry on.
	/// </summary>
	public void LoadLevel(string level)
	{
		GameObject[] screens;
		if (m_LevelScreens.TryGetValue(level, out screens) && MenuManager.Instance)
		{
			foreach (GameObject screen in m_Screens)
			{
				Engine.MakeAnew(screen);
			}
			MenuManager.Instance.SwitchAllOffExcept(screens);
			MenuManager.Instance.ClearHistory();
		}
	}

	// ------------------------------------------------------------------ helpers

	GameObject Root(string name)
	{
		GameObject go = Obj(name, null);
		go.SetActive(false);
		m_Roots.Add(go);
		return go;
	}

	static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	static GameObject Obj(string name, GameObject parent, float x, float y)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	GameObject Prefab(string name)
	{
		return Obj(name, m_Prefabs);
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	static T Asset<T>(string name) where T : ScriptableObject
	{
		T asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		return label;
	}

	/// <summary>
	/// A button: a blank sprite, a collider, a caption child and a UIButton running onClick.
	/// </summary>
	static GameObject Button(string name, GameObject parent, string text, EventDelegate.Callback onClick = null)
	{
		GameObject go = Obj(name, parent);
		Add<UISprite>(go);
		Add<BoxCollider>(go);
		Label("Label", go, text);
		UIButton button = Add<UIButton>(go);
		if (onClick != null)
		{
			EventDelegate.Add(button.onClick, onClick);
		}
		return go;
	}

	/// <summary>
	/// A button inside a prefab: its click is sent as a message to a target of the same prefab,
	/// so the copy calls its own copy (as NGUI's serialized delegates do).
	/// </summary>
	static GameObject MessageButton(string name, GameObject parent, string text, GameObject target, string method)
	{
		GameObject go = Button(name, parent, text);
		HostButtonMessage message = Add<HostButtonMessage>(go);
		message.m_Target = target;
		message.m_Function = method;
		return go;
	}

	/// <summary>
	/// A screen MenuManager switches: a UIPanel, off until shown.
	/// </summary>
	GameObject Screen(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		Add<UIPanel>(go);
		go.SetActive(false);
		m_Screens.Add(go);
		return go;
	}

	/// <summary>
	/// A label showing a stat (CStatReference).
	/// </summary>
	static CStatReference StatLabel(string name, GameObject parent, eKey key, eSTAT_TYPES type, string prefix)
	{
		UILabel label = Label(name, parent, "");
		CStatReference stat = Add<CStatReference>(label.gameObject);
		stat.m_ReferenceStatName = key;
		stat.m_Type = type;
		stat.m_Prefix = prefix;
		stat.m_Uppercase = false;
		return stat;
	}
}

/// <summary>
/// NGUI's button message: a click on this object calls m_Function on m_Target.
/// </summary>
public class HostButtonMessage : MonoBehaviour
{
	public GameObject m_Target;
	public string m_Function;

	void OnClick()
	{
		if (m_Target)
		{
			m_Target.SendMessage(m_Function, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>
/// The events of an animation clip: each message is sent to this object when the clip reaches
/// its time (Unity's AnimationEvent).
/// </summary>
public class HostAnimationEvents : MonoBehaviour
{
	public float[] m_Times = new float[0];
	public string[] m_Functions = new string[0];
	float m_Time;

	void OnEnable()
	{
		m_Time = 0;
	}

	void Update()
	{
		float before = m_Time;
		m_Time += Time.deltaTime;
		for (int i = 0; i < m_Times.Length; i++)
		{
			if (m_Times[i] > before && m_Times[i] <= m_Time)
			{
				SendMessage(m_Functions[i], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

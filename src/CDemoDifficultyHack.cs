using UnityEngine;

/// <summary>
/// Clicking sets the level that the game manager loads next.
/// </summary>
public class CDemoDifficultyHack : MonoBehaviour {
    // link the level element to be played...
    public CLevelElement m_LevelConfig = null;

    void Start()
    {

    }

    void OnClick()
    {
        GameManager.Instance.m_LevelToLoad = m_LevelConfig;
    }

    // Update is called once per frame
    void Update ()
    {

    }
}

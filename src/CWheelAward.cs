using UnityEngine;

/// <summary>
/// The award animation towards the wheel at the end of a session; GameManager only holds a link
/// to it.
/// </summary>
public class CWheelAward : MonoBehaviour
{
}

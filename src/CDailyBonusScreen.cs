using UnityEngine;

/// <summary>
/// The scratch-card prize screen; CPrizeManager only holds a link to it.
/// </summary>
public class CDailyBonusScreen : MonoBehaviour
{
}

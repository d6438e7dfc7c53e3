// Stand-in for NGUI's UIScrollView: the scrollable area a UIDragScrollView feeds; only looked up.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

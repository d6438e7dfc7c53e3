// Stand-in for NGUI's UIDragScrollView: ties an item to the UIScrollView it scrolls when dragged.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

// Stand-in for NGUI's UISpriteAnimation: plays a sprite's frames while enabled; only enabled is used.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
}

// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite draws from; only passed around.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

/*
 * Declares an empty abstract MonoBehaviour base with no members.
 */
using UnityEngine;

public abstract class CSlider : MonoBehaviour 
{


}

/*
 * An empty marker component, also listed in the editor component menu.
 */
using UnityEngine;

[AddComponentMenu("EVDELIX/Helpers/ReadMe")]
[ExecuteInEditMode]
public class CReadMe : MonoBehaviour
{
}

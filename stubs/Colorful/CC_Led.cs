// Stand-in for the Colorful image-effects plug-in's CC_Led: a camera effect that draws the picture
// as LED dots while enabled; here only the component and its enabled flag.
using UnityEngine;

public class CC_Led : MonoBehaviour
{
}

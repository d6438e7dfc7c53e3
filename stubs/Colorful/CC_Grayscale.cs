// Stand-in for the Colorful image-effects plug-in's CC_Grayscale: a camera effect that greys the
// picture while enabled; here only the component and its enabled flag.
using UnityEngine;

public class CC_Grayscale : MonoBehaviour
{
}

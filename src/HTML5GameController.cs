/*
 * Declares an empty MonoBehaviour with no fields or behavior.
 */
using UnityEngine;
using LitJson;

public class HTML5GameController : MonoBehaviour {}

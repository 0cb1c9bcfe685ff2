using UnityEngine;

/**
 * @class DrawCameraRectGizmo
 */
public class DrawCameraRectGizmo : MonoBehaviour
{
}

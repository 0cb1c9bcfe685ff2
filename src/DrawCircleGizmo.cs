using UnityEngine;

/**
 * @class DrawCircleGizmo
 */
public class DrawCircleGizmo : MonoBehaviour
{
}

using UnityEngine;

/**
 * @class DrawBoxGizmo
 * @brief camera safezone rect
 */
public class DrawBoxGizmo : MonoBehaviour
{
    /// <summary>
    /// These are fields only. Nothing in this class reads them.
    /// </summary>
    public Camera targetCamera;
    public Transform pivotLB;
    public Transform pivotRT;
}

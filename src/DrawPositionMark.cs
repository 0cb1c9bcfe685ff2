using UnityEngine;

/**
 * @class DrawPositionMark
 */
public class DrawPositionMark : MonoBehaviour
{
}

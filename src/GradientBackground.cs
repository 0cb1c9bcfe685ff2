using UnityEngine;

/**
 * @class GradientBackground
 * @brief Can be change gradient color of background
 */
public class GradientBackground : MonoBehaviour
{
}

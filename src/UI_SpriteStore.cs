/*
 * Holds a sprite array set in the inspector; Start does nothing.
 */
using UnityEngine;

public class UI_SpriteStore : MonoBehaviour
{
	public Sprite[] m_Sprites;

	void Start () {

	}

}

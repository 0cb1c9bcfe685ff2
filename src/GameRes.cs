using UnityEngine;

/// <summary>
/// Holds the prefabs the game pools and the scene parts the managers reach through
/// gameGlobal.gameRes.
/// </summary>
public class GameRes : MonoBehaviour
{
	[Header("Item")]
	public GameObject IT_Machinegun;
	public GameObject IT_Razer;
	public GameObject IT_Rocket;

	[Header("Player")]
	public GameObject PL_SBall;

	[Header("Weapon")]
	public GameObject WP_LaserBeam;
	public GameObject WP_Machinegun;
	public GameObject WP_Minigun;
	public GameObject WP_Rocket;

	[Header("Effect")]
	public GameObject[] Fx_Particle;
	// Its children carry Ef_Sprite, in Ef_ParticlePool.EFFECT_TYPE5 order.
	public GameObject EffectParent;

	[Header("Scene")]
	public Camera mainCam;
	public Transform ScenesParent;

	void Awake()
	{
		gameGlobal.gameRes = this;
	}
}

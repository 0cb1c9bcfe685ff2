/// <summary>
/// Names the sprite effects under GameRes.EffectParent; each value is a child index and END is
/// their count.
/// </summary>
public class Ef_ParticlePool
{
	public enum EFFECT_TYPE5
	{
		Web_fire,
		Lazer_fire,
		END,
	}
}

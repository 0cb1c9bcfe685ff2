// Host scene written as code (Unity's scene files are not rebuilt): "stage_i", a Stage with a few blocks, or on every
// StageBossUnit-th stage its boss planet. B2_30Mod_Main moves the root under GameRes.ScenesParent and links the stages.
using UnityEngine;
using UnityEngine.UI;

public static class StageScenes
{
	static Sprite[] blockSprites;
	static Sprite planetSprite;

	public static void Build(int i)
	{
		// Stage.Awake takes its number from the text after '_' and places the stage at gameConfig.stage.stagePos.
		Transform stage = SceneKit.Go("Stage_" + i).AddComponent<Stage>().transform;
		if (i % gameConfig.stage.StageBossUnit == 0) Boss(stage, i);
		else Blocks(stage);
	}

	static GameObject Part(string name, Transform parent, string tag)
	{
		GameObject go = SceneKit.Go(name, parent);
		go.tag = tag;
		go.layer = LayerMask.NameToLayer(gameGlobal.Layer_Object);
		return go;
	}

	// A plain 3 x 2 grid of normal blocks: with the stage at (0,-6), scale 1, they sit at world y 2 and 3, x -1.8..1.8.
	static void Blocks(Transform stage)
	{
		if (blockSprites == null)
			blockSprites = new[] { SceneKit.Spr("block_0", 160, 60), SceneKit.Spr("block_1", 160, 60), SceneKit.Spr("block_2", 160, 60) };
		Transform blocks = SceneKit.Go("Blocks", stage).transform;
		for (int n = 0; n < 6; n++)
		{
			GameObject b = Part("Block_" + n, blocks, gameGlobal.Tag_Block);
			b.transform.localPosition = new Vector3((n % 3 - 1) * 1.8f, 8f + n / 3, 0f);
			b.AddComponent<SpriteRenderer>();
			BoxCollider2D box = b.AddComponent<BoxCollider2D>();
			box.size = new Vector2(1.6f, 0.6f);
			box.isTrigger = true;
			Nor_Block nb = b.AddComponent<Nor_Block>();
			nb.m_BlockInfo.m_Type = B2_Block.BlockType.Normal;
			nb.m_BlockInfo.m_DmgSprite = blockSprites;
		}
	}

	// The boss is the planet: Boss_Block on its polygon (whose edges become its B2_Lines), PlanetControl for the
	// white flash and the shop's gallery, and the uGUI HP Slider under "canvas_BossHpBar" that Boss_Block finds.
	static void Boss(Transform stage, int i)
	{
		if (planetSprite == null) planetSprite = SceneKit.Spr("planet", 240, 240);
		GameObject p = Part("planet_" + i, stage, "Boss");
		SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
		sr.sprite = planetSprite;
		PolygonCollider2D poly = p.AddComponent<PolygonCollider2D>();
		poly.isTrigger = true;
		Vector2[] pts = new Vector2[8];
		for (int k = 0; k < pts.Length; k++) pts[k] = new Vector2(Mathf.Cos(k * Mathf.PI / 4), Mathf.Sin(k * Mathf.PI / 4)) * 1.2f;
		poly.points = pts;
		GameObject hpBar = SceneKit.Go("canvas_BossHpBar", p.transform);
		SceneKit.Add<Slider>("Slider", hpBar.transform);
		PlanetControl pc = p.AddComponent<PlanetControl>();
		pc.rootParts = new[] { sr };
		pc.sprPartsColors = new[] { Color.white };
		pc.hiddenMark = new SpriteRenderer[0];
		pc.rootParticle = new ParticleSystem[0];
		pc.BossHpBar = hpBar;
		p.AddComponent<Boss_Block>().m_BlockInfo.m_Type = B2_Block.BlockType.Boss_Big;
	}
}

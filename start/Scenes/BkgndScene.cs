// Host scene written as code (Unity's scene files are not rebuilt): "BkgndScroller", the star field behind the stages.
// B2_30Mod_Main takes its StarBkgndScroller as gameGlobal.backGround.
using UnityEngine;

public static class BkgndScene
{
	public static void Build()
	{
		StarBkgndScroller s = SceneKit.Go("BkgndScroller").AddComponent<StarBkgndScroller>();
		Transform root = s.transform;
		// targetMainCam stays unset: Start takes Camera.main (a scene cannot point into the main scene).
		s.bgScrollSpr = SceneKit.Add<SpriteRenderer>("bgSprite", root);
		s.bgScrollSpr.sprite = SceneKit.Spr("bkgnd", 64, 64);
		// One backdrop material a chapter (bgMaterials[curChapter - 1]); the quad scrolls its UVs by ScrollingUV.
		s.bgMaterials = new Material[gameConfig.stage.ChapterCount];
		for (int k = 0; k < s.bgMaterials.Length; k++) s.bgMaterials[k] = new Material { name = "bkgnd_" + (k + 1) };
		s.bgScrollQuad = SceneKit.Add<MeshRenderer>("bgQuad", root);
		s.bgScrollQuad.gameObject.AddComponent<ScrollingUV>();
		s.zoomingParent = SceneKit.Go("Stars", root).transform;
		s.zoomingStars = new[] { Star("star_1"), Star("star_2"), Star("star_3") };
		s.zoomingPlanets = Star("bg_planet");
		s.zoomingPlanetSprite = new[] { SceneKit.Spr("bg_planet_1", 64, 64), SceneKit.Spr("bg_planet_2", 64, 64) };
	}

	static GameObject Star(string name)
	{
		GameObject star = Engine.Prefab(name);
		star.AddComponent<SpriteRenderer>().sprite = SceneKit.Spr(name, 8, 8);
		return star;
	}
}

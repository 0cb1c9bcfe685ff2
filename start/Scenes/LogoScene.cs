// Host scene written as code (Unity's scene files are not rebuilt): "dev_title", the logo scene the host starts on; it loads "main".
using UnityEngine;
using UnityEngine.UI;

public static class LogoScene
{
	public static void Build()
	{
		GameObject canvas = SceneKit.Go("Canvas");
		canvas.AddComponent<RectTransform>();
		dev_title title = canvas.AddComponent<dev_title>();
		title.nextSceneName = "main";
		title.txtTimer = Ui<Text>("txtTimer", canvas);
		title.progressData = Ui<Text>("progressData", canvas);
		title.logFullBG = Ui<Image>("logFullBG", canvas);
		title.logoProgressBarBg = Ui<Image>("logoProgressBarBg", canvas);
		title.logoProgressBar = Ui<Image>("logoProgressBar", canvas);
		title.fullWhiteFlash = Ui<Image>("fullWhiteFlash", canvas);
	}

	static T Ui<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = SceneKit.Go(name, parent.transform);
		go.AddComponent<RectTransform>();
		return go.AddComponent<T>();
	}
}

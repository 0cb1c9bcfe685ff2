using UnityEngine;

public class test_renderTarget : MonoBehaviour {

    public RenderTexture renTarget;

    private Texture2D lastTex2D;
    private Sprite lastSpr;

    private void Update()
    {
        // A new texture and sprite are made every frame; the previous frame's are destroyed.
        if (lastSpr != null)
        {
            Destroy(lastSpr);
            Destroy(lastTex2D);
        }

        Texture2D tmpTex2D = GetRTPixels(renTarget);
        Sprite tmpSpr = Sprite.Create(tmpTex2D,
            new Rect(Vector2.zero, new Vector2(tmpTex2D.width, tmpTex2D.height)), 
            Vector2.zero, 100f);

        GetComponent<SpriteRenderer>().sprite = tmpSpr;
        lastTex2D = tmpTex2D;
        lastSpr = tmpSpr;
    }

    /// <summary>
    /// Copies a RenderTexture into a new readable Texture2D; the previous active render texture is
    /// put back afterwards.
    /// </summary>
    public static Texture2D GetRTPixels(RenderTexture rt)
    {
        // Remember currently active render texture
        RenderTexture currentActiveRT = RenderTexture.active;

        // Set the supplied RenderTexture as the active one
        RenderTexture.active = rt;

        // Create a new Texture2D and read the RenderTexture image into it
        Texture2D tex = new Texture2D(rt.width, rt.height);
        // ReadPixels reads from RenderTexture.active, which is why rt is made active first.
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();

        // Restorie previously active render texture
        RenderTexture.active = currentActiveRT;
        return tex;
    }
}

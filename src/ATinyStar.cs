/*
 * Holds a star's GameObject, two positions and a scale, and sets its SpriteRenderer alpha while
 * keeping RGB, doing nothing without a renderer.
 */
using UnityEngine;

public class ATinyStar
{
    public Vector3 upsidePos;
    public Vector3 downsidePos;

    public GameObject gameObject;
    public float scaleFactor;

    public void changeAlpha(float _nv)
    {
        SpriteRenderer _spr = gameObject.GetComponent<SpriteRenderer>();

        if (_spr)
        {
            Color curColor = _spr.color;
            _spr.color = new Color(curColor.r, curColor.g, curColor.b, _nv);
        }
    }
}

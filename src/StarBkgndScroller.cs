/*
 * Fills zoomingParent with randomly chosen star and planet objects, sized to the main camera's
 * view, and scrolls them in coroutines that accelerate, cruise at maxSpeedOfStars and then brake.
 * Each star travels between two points of its own: upsidePos in a wide outer area and downsidePos
 * in a smaller zoom-out area. Its scale, and toward the center also its opacity, comes from its
 * distance to zoomingParent, and it is re-placed when it arrives. The background follows at the
 * same speed, either as a moved sprite or as a quad's UV scroll. initByParam, which Start runs,
 * must finish before any scroll starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarBkgndScroller : MonoBehaviour
{
    /// <summary>
    /// ToBottom sends stars toward an area below the view and also moves the background. ToCenter
    /// draws them into a small square around zoomingParent and fades them by distance.
    /// </summary>
    public enum BgScrollDir
    {
        ToCenter,
        ToBottom,
    }

    /// <summary>
    /// Sprite_Moving moves bgScrollSpr itself. Mesh_UVScrolling passes the speed to a ScrollingUV
    /// on bgScrollQuad and picks the quad's material by chapter.
    /// </summary>
    public enum BgScrollTarget
    {
        Sprite_Moving,
        Mesh_UVScrolling,
    }


    [Header("MainCamera")]
    public Camera targetMainCam;

    [Header("ScrollingType")]
    public BgScrollDir scrollDir = BgScrollDir.ToBottom;
    public BgScrollTarget scrollTarget = BgScrollTarget.Mesh_UVScrolling;

    [Header("Scrolling Bkgnd Sprite")]
    public SpriteRenderer bgScrollSpr;
    public SpriteRenderer bgNextSpr;
    /// <summary>
    /// Holds the direction of the latest scroll. putObjectToSpace and the background targeting read
    /// it, so stars placed at setup start at upsidePos until an upward scroll runs.
    /// </summary>
    bool mScrollingIsDown = true;

    [Header("Scrolling Bkgnd Quad")]
    public MeshRenderer bgScrollQuad;
    public MeshRenderer bgNextQuad;

    /// <summary>
    /// Indexed by chapter number minus one, so chapter 1 uses element 0. Index 2 is used when no
    /// user data exists.
    /// </summary>
    public Material[] bgMaterials;

    [Header("Scrolling Parameters")]
    public Transform zoomingParent;
    public GameObject[] zoomingStars;
    public GameObject zoomingPlanets;
    public Sprite[] zoomingPlanetSprite;

    [Header("◆ 확장할 공간의 크기 ◆")]
    public Vector2 maxRangeByUnit = new Vector2(1f, 3f);

    [Range(1, 4000)]
    [Header("◆ 오브젝트 개수 ◆")]
    public float maxObjectCount = 50;

    [Header("Background Image")]
    public Sprite[] bgSprite;
    public Texture2D[] bgTexture;

    public bool scaleUpBkgndAlso = false;

    [Header("◆ Moving Param ◆")]
    public float maxSpeedOfStars = 100.0f;
    /// <summary>
    /// While accelerating, the speed grows each frame by this value times the square of the seconds
    /// since the scroll began. breakTime is the length of the braking phase.
    /// </summary>
    public float accelOfStars = 500f;
    public float breakTime = 0.5f;
    public float scrollingTime = 4.0f;

    [Header("◆ 오브젝트의 투명도 ◆ x~y사이의 투명도를 랜덤하게 갖는다")]
    public Vector2 objectOpacity = new Vector2(0.3f, 1.0f);

    [Header("◆ 오브젝트 한개의 랜덤 스케일 ◆")]
    [Tooltip("전체 범위의 스케일에서 정해준 크기에서 x~y 사이만큼 크기 재조정")]
    public Vector2 objectRandomScale = new Vector2(0.3f, 1.3f);


    public AnimationCurve scaleCurve;
    /// <summary>
    /// Copy kept by saveCurntScaleCurve and restored into scaleCurve by updateScaleCurve.
    /// </summary>
    AnimationCurve scaleCurveCache = null;
    [Header("◆ 오브젝트의 최소,최대 크기 ◆")]
    public float minScaleOfObject = 0.1f;
    public float maxScaleOfObject = 2.0f;
    [Header("◆ 오브젝트의 최소,최대 투명도 ◆")]
    public AnimationCurve opacityCurve;

    string mExtraOptMsg;
    public UnityEngine.UI.Text mDbgOuputText;

    bool resourceReady;

    #region ◆ Scrolling ◆
    /// <summary>
    /// Handle of the running scroll coroutine. Each coroutine clears it when it ends, and
    /// scrollingStop does nothing while it is null.
    /// </summary>
    Coroutine mCrtScrolling;
    #endregion

    /// <summary>
    /// Only the infinite scroll coroutine reads this flag and turns it into braking. The timed
    /// scroll ends on its own timer.
    /// </summary>
    bool mStopScrollingNow = false;

    /// <summary>
    /// Maps every instantiated star to its movement data. The coroutines look up each active child
    /// of zoomingParent here, so every such child needs an entry.
    /// </summary>
    Dictionary<GameObject, ATinyStar> tinyStars = new Dictionary<GameObject, ATinyStar>();

    /// <summary>
    /// Range the background sprite's position may take while scrolling; bgMoveNext is the point it
    /// currently moves toward.
    /// </summary>
    Vector2 bgMovableLB = Vector2.zero;
    Vector2 bgMovableRT = Vector2.zero;
    Vector2 bgMoveNext = Vector2.zero;

    Vector2 camWorldLB = Vector2.zero;
    Vector2 camWorldRT = Vector2.zero;

    /// <summary>
    /// Small area that stars move toward on a downward scroll; every downsidePos lies in it or is
    /// scaled into it.
    /// </summary>
    Vector2 zoomOutWorldLB = Vector2.zero;
    Vector2 zoomOutWorldRT = Vector2.zero;

    /// <summary>
    /// Wide area holding every upsidePos. Its right-top corner also sets the distance used to
    /// normalise scale and opacity.
    /// </summary>
    Vector2 maxWorldLB = Vector2.zero;
    Vector2 maxWorldRT = Vector2.zero;

    /// <summary>
    /// Rectangle the background sprite is stretched to cover.
    /// </summary>
    Vector2 bkgndScaleLB = Vector2.zero;
    Vector2 bkgndScaleRT = Vector2.zero;

    /// <summary>
    /// Adds the absolute edge values, which equals the true span when the view straddles zero:
    /// edges at -5 and 5 give 10.
    /// </summary>
    float camWorldWidth { get { return Mathf.Abs(camWorldLB.x) + Mathf.Abs(camWorldRT.x); } }
    float camWorldHeight { get { return Mathf.Abs(camWorldLB.y) + Mathf.Abs(camWorldRT.y); } }

    /// <summary>
    /// Subscribed while enabled and removed in OnDisable, so a disabled scroller no longer swaps
    /// materials.
    /// </summary>
    void OnEnable()
    {
        gameFlow.chapterChanged += onChapterChanged;
    }

    void OnDisable()
    {
        gameFlow.chapterChanged -= onChapterChanged;
    }

    // Use this for initialization
    void Start()
    {
        resourceReady = false;

        // The camera must be set before initByParam, which reads its viewport corners.
        if (targetMainCam == null)
            targetMainCam = Camera.main;

        updateScaleCurve();

        initByParam();

    }// void Start (void)


    /// <summary>
    /// With no curve or force_ set, builds an ease-in-out from 0 to 1 (getScaleFactor maps it
    /// into minScaleOfObject..maxScaleOfObject) and skips the cache; otherwise a saved cache
    /// replaces the current curve.
    /// </summary>
    public void updateScaleCurve(bool force_ = false)
    {
        if (scaleCurve == null || force_)
        {
            scaleCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            return;
        }

        // With a curve present and no saved copy, the current curve is kept unchanged.
        if (scaleCurveCache != null)
        {
            AppTools.copyAnimationCurve_AsNew(ref scaleCurveCache, out scaleCurve);
        }
    }// public void updateScaleCurve(bool force_ = false)

    /// <summary>
    /// A later updateScaleCurve() with no argument restores this copy.
    /// </summary>
    public void saveCurntScaleCurve()
    {
        AppTools.copyAnimationCurve_AsNew(ref scaleCurve, out scaleCurveCache);
    }// public void saveCurntScaleCurve()

    /// <summary>
    /// A null sprite, or a renderer whose object is inactive, leaves that renderer unchanged.
    /// </summary>
    public void setBkgndImage(Sprite firstSpr_, Sprite secondSpr_)
    {
        if (firstSpr_ && bgScrollSpr.gameObject.activeSelf)
        {
            bgScrollSpr.sprite = firstSpr_;
        }

        if (secondSpr_ && bgNextSpr.gameObject.activeSelf)
        {
            bgNextSpr.sprite = secondSpr_;
        }
    }// public void setBkgndImage()

    /// <summary>
    /// Sprite bounds are in the sprite's unscaled local units, so the target size divided by the
    /// sprite's size becomes the new scale. For example, bounds 10 units wide against a bkgndScale
    /// width of 30 give localScale.x = 3. The position added to both corners cancels out in width
    /// and height, and z keeps its scale.
    /// </summary>
    void initByParamProcess_rescaleBkgnd(SpriteRenderer _target)
    {
        Transform curntTR = _target.transform;

        #region ◆ 배경의 스케일값 다시 산출(스프라이트의 픽셀 사이즈값 재계산) ◆
        Vector3 originPos = curntTR.position;
        Vector3 curntScale = curntTR.localScale;
        Sprite curntSprite = _target.sprite;

        var srcLB = new Vector2(
            curntSprite.bounds.min.x + curntTR.position.x,
            curntSprite.bounds.min.y + curntTR.position.y
            );

        var srcRT = new Vector2(
            curntSprite.bounds.max.x + curntTR.position.x,
            curntSprite.bounds.max.y + curntTR.position.y
            );

        curntTR.localScale = new Vector3(
            AppTools.getWidth(bkgndScaleLB, bkgndScaleRT) / AppTools.getWidth(srcLB, srcRT),
            AppTools.getHeight(bkgndScaleLB, bkgndScaleRT) / AppTools.getHeight(srcLB, srcRT),
            curntTR.localScale.z
            );
        #endregion
    }// void initByParamProcess_rescaleBkgnd(SpriteRenderer _target)

    void initByParamProcess_updateScaleOfBackgroundImage()
    {
        initByParamProcess_rescaleBkgnd(bgScrollSpr);

        if (scaleUpBkgndAlso == true)
        {
            // Worked example: with camera corners (-5,-10) and (5,10) and a background 60 high, y
            // may range from -10 - 60 + 20 = -50 up to -10. x ranges from the background's left
            // edge minus the camera's to its right edge minus the camera's.
            bgMovableLB = new Vector2(
                bkgndScaleLB.x - camWorldLB.x,
                camWorldLB.y - AppTools.getHeight(bkgndScaleLB, bkgndScaleRT) + AppTools.getHeight(camWorldLB, camWorldRT)
                );

            bgMovableRT = new Vector2(
                bkgndScaleRT.x - camWorldRT.x,
                camWorldLB.y
                );
        }
        else
        {
            bgMovableLB = new Vector2(
                bkgndScaleLB.x - camWorldLB.x,
                camWorldLB.y - AppTools.getHeight(bkgndScaleLB, bkgndScaleRT) + AppTools.getHeight(camWorldLB, camWorldRT)
                );

            bgMovableRT = new Vector2(
                bkgndScaleRT.x - camWorldRT.x,
                camWorldLB.y
                );
        }

        // The first target keeps the current x and aims at the top of the movable range.
        // resetBkgndMovingTarget replaces it once a scroll starts.
        bgMoveNext = new Vector2(
            bgScrollSpr.transform.position.x, bgMovableRT.y);
    }// void initByParamProcess_updateScaleOfBackgroundImage()

    /// <summary>
    /// Rebuilds the whole setup from the camera and the inspector values, and may be called again
    /// later. It ends by destroying every child of zoomingParent and creating fresh stars.
    /// </summary>
    public void initByParam()
    {
        resourceReady = false;

        // With z = 0, the viewport corners are taken at the camera's own depth. For an
        // orthographic camera they match the visible corners at any depth.
        camWorldLB = (Vector2)(
            targetMainCam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f))
            );

        camWorldRT = (Vector2)(
            targetMainCam.ViewportToWorldPoint(new Vector3(1f, 1f, 0f))
            );


        #region # Zoom In&Out URB
        if (scrollDir == BgScrollDir.ToBottom)
        {
            #region #
            // For a view from -5 to 5, x_gap is 3, so the zoom-out area spans -2 to 2. It reaches
            // 30 percent of the view height below the view's bottom and tops out at
            // zoomingParent's height.
            float x_gap = (camWorldWidth * 0.3f);

            zoomOutWorldLB = new Vector2(
                camWorldLB.x + x_gap,
                camWorldLB.y - camWorldHeight * 0.3f
                );

            zoomOutWorldRT = new Vector2(
                camWorldRT.x - x_gap,
                zoomingParent.transform.position.y
                );

            maxWorldLB = new Vector2(
                camWorldLB.x * maxRangeByUnit.x,
                camWorldLB.y
                );

            // The top is doubled: with a view top of 10 and maxRangeByUnit.y of 3, stars may start
            // as high as 60.
            maxWorldRT = new Vector2(
                camWorldRT.x * maxRangeByUnit.x,
                camWorldRT.y * maxRangeByUnit.y*2
                );
            #endregion
        }// if (scrollDir == BgScrollDir.ToBottom)
        else if (scrollDir == BgScrollDir.ToCenter)
        {
            #region #
            // The half-size of the target square is 5 percent of the view width, so a width of 10
            // gives a square of ±0.5 around zoomingParent.
            float noScrollWidth = camWorldWidth * 0.1f * 0.5f;
            Vector3 tmpPos = zoomingParent.transform.position;

            zoomOutWorldLB = new Vector2(
                tmpPos.x - noScrollWidth,
                tmpPos.y - noScrollWidth
                );

            zoomOutWorldRT = new Vector2(
                tmpPos.x + noScrollWidth,
                tmpPos.y + noScrollWidth
                );

            maxWorldLB = new Vector2(
                camWorldLB.x * maxRangeByUnit.x,
                camWorldLB.y
                );

            maxWorldRT = new Vector2(
                camWorldRT.x * maxRangeByUnit.x,
                camWorldRT.y * maxRangeByUnit.y
                );


            #endregion
        }// else if (scrollDir == BgScrollDir.ToCenter)
        #endregion


        #region ◆ Spr Bkgnd Scale Size ◆ LBnRT (zoomingParents와 함께 쌍으로 / 화면의 완벽한 비율로 지정됨)
        if (scaleUpBkgndAlso == true)
        {
            // The outer area is scaled once more, so a maxWorld top of 60 with maxRangeByUnit.y of
            // 3 becomes 180. Otherwise the background covers maxWorld exactly.
            bkgndScaleLB = new Vector2(
                maxWorldLB.x * maxRangeByUnit.x,
                maxWorldLB.y
                );

            bkgndScaleRT = new Vector2(
                maxWorldRT.x * maxRangeByUnit.x,
                maxWorldRT.y * maxRangeByUnit.y
                );
        }
        else
        {
            bkgndScaleLB = new Vector2(
                maxWorldLB.x,
                maxWorldLB.y
                );

            bkgndScaleRT = new Vector2(
                maxWorldRT.x,
                maxWorldRT.y
                );
        }
        #endregion
        // Runs after both bkgndScale corners are set, since it stretches the sprite to them.
        initByParamProcess_updateScaleOfBackgroundImage();

        if (scrollTarget == BgScrollTarget.Mesh_UVScrolling)
        {
            // curChapter must be at least 1 and within the length of bgMaterials.
            if (gameData.userData != null)
                bgScrollQuad.material = bgMaterials[gameData.userData.curChapter - 1];
            else
                bgScrollQuad.material = bgMaterials[2];
        }

        // Old entries are dropped and the children removed before putObjectToSpace fills both
        // again.
        tinyStars.Clear();
        AppTools.destroyAllChildOf(zoomingParent);
        putObjectToSpace();

        resourceReady = true;

    }// void initByParam()

    /// <summary>
    /// Uses the same chapter-to-index rule as initByParam, and does nothing for sprite scrolling or
    /// when no user data exists.
    /// </summary>
    void onChapterChanged(int chNo_)
    {
        if (scrollTarget != BgScrollTarget.Mesh_UVScrolling)
            return;

        if (gameData.userData == null)
            return;

        bgScrollQuad.material = bgMaterials[chNo_ - 1];
    }

    GameObject getNewStar()
    {
        GameObject resultStar = null;

        // About one in ten new objects is a planet with a random sprite; the rest are picked
        // evenly from zoomingStars.
        if (Random.value < 0.1f)
        {//-- 행성이 부모로 붙게되는 경우
            resultStar = Instantiate(zoomingPlanets, zoomingParent);
            // The clone gets the prefab's exact name because put_one_object tells planets apart by
            // comparing names.
            resultStar.name = zoomingPlanets.name;

            #region ◆ 정해진 배열에 맞는 여러모양의 별로 대체하는 방법 ◆ 별도 오브젝트를 프리팹으로 관리해준다
            var tmpSpr = resultStar.GetComponent<SpriteRenderer>();
            if (tmpSpr)
                tmpSpr.sprite = zoomingPlanetSprite[Random.Range(0, zoomingPlanetSprite.Length)];
            #endregion
        }
        else
        {//-- 일반적인 일~삼번 숫자의 별이 부모로 붙게 되는 경우
            int findNo = Random.Range(0, zoomingStars.Length);

            resultStar = Instantiate(zoomingStars[findNo], zoomingParent);
            resultStar.name = zoomingStars[findNo].name;
        }

        return resultStar;
    }// GameObject getNewStar()

    /// <summary>
    /// Maps the distance from zoomingParent, as a share of maxDist_, through scaleCurve into
    /// minScaleOfObject..maxScaleOfObject. With 0.1 and 2.0 and a curve value of 0.5, the result is
    /// 0.1 + 1.9 × 0.5 = 1.05. When isFirst_ is true, it also stores a random factor from
    /// objectRandomScale on the star.
    /// </summary>
    float getScaleFactor(ATinyStar ts_, float maxDist_, bool isFirst_)
    {
        float dist_curnt = Vector2.Distance(zoomingParent.transform.position, ts_.gameObject.transform.position);
        float ratio_v = dist_curnt / maxDist_;

        if (isFirst_ == true)
            ts_.scaleFactor = Random.Range(objectRandomScale.x, objectRandomScale.y);

        float curntScale = minScaleOfObject + ((maxScaleOfObject - minScaleOfObject) * scaleCurve.Evaluate(ratio_v));
        return curntScale;
    }

    float getAlphaFactor(ATinyStar ts_, float maxDist_)
    {
        float dist_curnt = Vector2.Distance(zoomingParent.transform.position, ts_.gameObject.transform.position);
        float ratio_v = dist_curnt / maxDist_;

        // Half opacity is used when no curve is set.
        float curntAlpha = 0.5f;

        if (opacityCurve != null)
        {
            curntAlpha = opacityCurve.Evaluate(ratio_v);
            // The curve's value, held within 0..1.
            curntAlpha = Mathf.Lerp(0f, 1f, curntAlpha);
        }

        return curntAlpha;
    }

    void putObjectToSpace()
    {
        // Each prefab needs a SpriteRenderer, since its color is set without a check. The alpha is
        // random within objectOpacity.
        for (int i = 0; i < maxObjectCount; i++)
        {
            ATinyStar tmpTS = new ATinyStar();
            GameObject tmpGO = getNewStar();
            tmpTS.gameObject = tmpGO;
            tinyStars[tmpGO] = tmpTS;

            var tmpSR = tmpTS.gameObject.GetComponent<SpriteRenderer>();
            tmpSR.color = new Color(1, 1, 1, Random.Range(objectOpacity.x, objectOpacity.y));


            // isFirst_ is true here, which widens the range of starting heights in the ToBottom
            // layout.
            put_one_object(tmpTS, mScrollingIsDown, true);
        }
    }

    /// <summary>
    /// Chooses a star's two end points, places it at the one it starts from for the given
    /// direction, and resets its scale (and, toward the center, its opacity). All points use the
    /// background sprite's z.
    /// </summary>
    void put_one_object(ATinyStar tinyStar_, bool isDownScroll_, bool isFirst_)
    {
        float for_ColliderTest_z = bgScrollSpr.transform.position.z;


        if (scrollDir == BgScrollDir.ToBottom)
        {
            // A first placement lets y reach down to the zoom-out bottom, 30 percent of the view
            // height below the view's edge. Re-placements stop at the view's bottom edge.
            // Random.Range accepts its bounds in either order.
            Vector3 rightBottom = (isFirst_ == false)
                ? new Vector3(Random.Range(maxWorldLB.x, maxWorldRT.x), Random.Range(maxWorldRT.y, maxWorldLB.y), for_ColliderTest_z)
                : new Vector3(Random.Range(maxWorldLB.x, maxWorldRT.x), Random.Range(maxWorldRT.y, zoomOutWorldLB.y), for_ColliderTest_z)
                ;


            // The end x keeps the start's share of the outer width: with maxWorldRT.x at 5 and
            // zoomOutWorldRT.x at 2, a start at 2.5 ends at 1.
            float zoomoutRight = zoomOutWorldRT.x * (rightBottom.x / maxWorldRT.x);
            float zoomoutBottom = Random.Range(zoomOutWorldRT.y, zoomOutWorldLB.y);

            //---[각각의 별이 화면상에 다시 나오기 시작할 적정 위치 ]---
            tinyStar_.upsidePos = rightBottom;
            tinyStar_.downsidePos = new Vector3(zoomoutRight, zoomoutBottom, for_ColliderTest_z);

            #region ◆ 정해진 배열에 맞는 여러모양의 별로 대체하는 방법 ◆
            if (tinyStar_.gameObject.name == zoomingPlanets.name)
            {
                var tmpSpr = tinyStar_.gameObject.GetComponent<SpriteRenderer>();
                if (tmpSpr)
                    tmpSpr.sprite = zoomingPlanetSprite[Random.Range(0, zoomingPlanetSprite.Length)];
            }
            #endregion

            //---[ 처음 시작시 화면상에 모습이 드러나게 될 별의 실제 위치 ]---
            tinyStar_.gameObject.transform.position = (isDownScroll_ == false) ? tinyStar_.downsidePos : tinyStar_.upsidePos;

            #region ◆ Scale ◆
            // The outer area's right-top corner sets the distance counted as a full ratio. A
            // random 0 to 0.05 is then added to the scale.
            float dist_limit = Vector2.Distance(zoomingParent.transform.position, maxWorldRT);
            float curntScale = getScaleFactor(tinyStar_, dist_limit, true);

            curntScale += Random.RandomRange(0f, 0.05f);
            tinyStar_.gameObject.transform.localScale = new Vector3(curntScale, curntScale, 1f);
            #endregion
        }// if (scrollDir == BgScrollDir.ToBottom)
        else if (scrollDir == BgScrollDir.ToCenter)
        {
            // Toward the center, the start lies anywhere in the outer area and the end anywhere in
            // the small square around zoomingParent.
            Vector3 rightBottom = new Vector3(
                Random.Range(maxWorldLB.x, maxWorldRT.x),
                Random.Range(maxWorldRT.y, maxWorldLB.y),
                for_ColliderTest_z
                );

            float zoomoutLeft = Random.Range(zoomOutWorldLB.x, zoomOutWorldRT.x);
            float zoomoutBottom = Random.Range(zoomOutWorldRT.y, zoomOutWorldLB.y);

            //---[각각의 별이 화면상에 다시 나오기 시작할 적정 위치 ]---
            tinyStar_.upsidePos = rightBottom;
            tinyStar_.downsidePos = new Vector3(zoomoutLeft, zoomoutBottom, for_ColliderTest_z);

            if (tinyStar_.gameObject.name == zoomingPlanets.name)
            {
                var tmpSpr = tinyStar_.gameObject.GetComponent<SpriteRenderer>();
                if (tmpSpr)
                    tmpSpr.sprite = zoomingPlanetSprite[Random.Range(0, zoomingPlanetSprite.Length)];
            }

            //---[ 처음 시작시 화면상에 모습이 드러나게 될 별의 실제 위치 ]---
            tinyStar_.gameObject.transform.position = (isDownScroll_ == false) ? tinyStar_.downsidePos : tinyStar_.upsidePos;

            #region ◆ Scale ◆
            float dist_limit = Vector2.Distance(zoomingParent.transform.position, maxWorldRT);

            float curntScale = getScaleFactor(tinyStar_, dist_limit, true);

            curntScale += Random.RandomRange(0f, 0.05f);
            tinyStar_.gameObject.transform.localScale = new Vector3(curntScale, curntScale, 1f);

            #region ◆ Alpha ◆
            // Opacity is set only in the ToCenter layout, here and during scrolling.
            float curntAlpha = getAlphaFactor(tinyStar_, dist_limit);
            tinyStar_.changeAlpha(curntAlpha);
            #endregion

            #endregion
        }// else if (scrollDir == BgScrollDir.ToCenter)
    }

    #region ◆ Auto Move ◆
    /// <summary>
    /// The four wrappers differ only in two flags: infinite or timed, and down or up.
    /// </summary>
    public void doScrollOnceDown()
    {
        scrollingStart(false, true);
    }

    public void doScrollOnceUp()
    {
        scrollingStart(false, false);
    }

    public void doInfinityScrollDown()
    {
        scrollingStart(true, true);
    }

    public void doInfinityScrollUp()
    {
        scrollingStart(true, false);
    }

    /// <summary>
    /// Stops any running scroll first, so only one coroutine moves the stars, and clears any
    /// earlier stop request.
    /// </summary>
    public void scrollingStart(bool infinity_, bool isScrollDown_)
    {
        if (mCrtScrolling != null)
            StopCoroutine(mCrtScrolling);

        mStopScrollingNow = false;

        if (infinity_)
            mCrtScrolling = StartCoroutine(CRT_DoInfinityScrolling(isScrollDown_));
        else
            mCrtScrolling = StartCoroutine(CRT_DoTimeLimitedScrolling(scrollingTime, isScrollDown_));
    }// public void scrollingStart()

    /// <summary>
    /// Only requests the stop; the infinite coroutine then brakes for breakTime and ends.
    /// </summary>
    public void scrollingStop()
    {
        if (mCrtScrolling == null)
            return;

        mStopScrollingNow = true;
    }

    /// <summary>
    /// Speed rises each frame by accelOfStars × t², where t is the seconds counted before that
    /// frame: with 500 and t = 0.1 it gains 5, and on the first frame t is 0. It is clamped once it
    /// reaches maxSpeedOfStars. At timeDur_ - breakTime, braking starts with a power of speed /
    /// breakTime², so a speed of 100 with breakTime 0.5 loses 400 per second and reaches zero after
    /// 0.25 s. The loop ends after timeDur_.
    /// </summary>
    IEnumerator CRT_DoTimeLimitedScrolling(float timeDur_, bool isScrollDown_)
    {
        //--- ◆ Speed
        float dist_limit = Vector2.Distance(zoomingParent.transform.position, maxWorldRT);

        float saved_time = Time.time;
        float passed_time = 0f;

        float _tmpSpeed = 0;
        float _tmpAccelOfStars = accelOfStars;

        // If breakTime exceeds timeDur_, this is negative and braking starts after the first
        // frame.
        float _breakingTimeing = timeDur_ - breakTime;
        float _tmpBreakPower = 0f;

        // Set before the loop so re-placements and the background use this direction; the
        // background keeps its x and retargets only its y.
        mScrollingIsDown = isScrollDown_;
        resetBkgndMovingTarget();

        bool isAccelOn = true;
        while (true)
        {
            float time_v = passed_time;

            if (isAccelOn == true)
            {
                if (_tmpSpeed < maxSpeedOfStars)
                    _tmpSpeed += (_tmpAccelOfStars * (time_v * time_v));
                else
                    _tmpSpeed = maxSpeedOfStars;
            }
            else
            {
                _tmpSpeed -= (_tmpBreakPower * Time.deltaTime);

                if (_tmpSpeed < 0)
                    _tmpSpeed = 0;
            }

            for (int i = 0; i < zoomingParent.childCount; i++)
            {
                Transform curnt_tr = zoomingParent.GetChild(i);
                if (curnt_tr.gameObject.activeSelf == false)
                    continue;

                ATinyStar tinyStar_ = tinyStars[curnt_tr.gameObject];
                // A downward scroll heads for downsidePos and an upward one for upsidePos.
                Vector3 targ = (isScrollDown_ == false) ? tinyStar_.upsidePos : tinyStar_.downsidePos;

                Vector2 resultPos = Vector2.MoveTowards(
                    curnt_tr.position,
                    targ,
                    _tmpSpeed * Time.deltaTime
                    );


                #region ◆ Scale ◆
                // The scale comes from the position before this frame's step.
                float curntScale = getScaleFactor(tinyStar_, dist_limit, false);
                #endregion

                // A star within 0.1 of its end is not moved this frame; it is re-placed at its
                // starting end with a new scale.
                if (Vector2.Distance(resultPos, targ) <= 0.1f)
                {
                    put_one_object(tinyStar_, isScrollDown_, false);
                }
                else
                {
                    curnt_tr.localScale = new Vector3(curntScale, curntScale, 1f);
                    curnt_tr.position = resultPos;

                    #region ◆ Alpha ◆
                    if (scrollDir == BgScrollDir.ToCenter)
                    {
                        float curntAlpha = getAlphaFactor(tinyStar_, dist_limit);
                        tinyStar_.changeAlpha(curntAlpha);
                    }
                    #endregion
                }
            }// for (int i = 0; i < zoomingParent.childCount; i++)

            #region ◆ BackImage Moving ◆
            // Only the downward layout moves the background, at the stars' speed.
            if (scrollDir == BgScrollDir.ToBottom)
                scrollingBg_forOneFrame(_tmpSpeed);
            #endregion

            // passed_time is read after the yield, so the checks below act on the next frame.
            yield return new WaitForEndOfFrame();

            passed_time = Time.time - saved_time;
            if (passed_time > timeDur_)
            {
                break;
            }

            if (isAccelOn == true && passed_time > _breakingTimeing)
            {
                isAccelOn = false;
                _tmpBreakPower = _tmpSpeed / (breakTime * breakTime);
            }
        }// while (true)

        mCrtScrolling = null;
    }// IEnumerator CRT_DoTimeLimitedScrolling()


    /// <summary>
    /// Moves stars each frame like the timed scroll, but acceleration continues until a stop is
    /// requested. Then the clock restarts and speed falls with a power of speed / breakTime² until
    /// breakTime has passed.
    /// </summary>
    IEnumerator CRT_DoInfinityScrolling(bool isScrollDown_)
    {
        //--- ◆ Speed
        float dist_limit = Vector2.Distance(zoomingParent.transform.position, maxWorldRT);

        float saved_time = Time.time;
        float passed_time = 0;

        float _tmpSpeed = 0;
        float _tmpAccelOfStars = accelOfStars;

        float _tmpBreakPower = 0f;
        bool _breakOn = false;

        // Stays -1 until a stop request, which keeps the exit check off.
        float _breakTimeDur = -1f;

        mScrollingIsDown = isScrollDown_;
        resetBkgndMovingTarget();

        while (true)
        {
            float time_v = passed_time;

            if (_breakOn == true)
            {
                if (_tmpSpeed > 0)
                    _tmpSpeed -= (_tmpBreakPower * Time.deltaTime);
                else
                    _tmpSpeed = 0;
            }
            else
            {
                if (_tmpSpeed < maxSpeedOfStars)
                    _tmpSpeed += (_tmpAccelOfStars * (time_v * time_v));
                else
                    _tmpSpeed = maxSpeedOfStars;
            }

            for (int i = 0; i < zoomingParent.childCount; i++)
            {
                Transform curnt_tr = zoomingParent.GetChild(i);
                if (curnt_tr.gameObject.activeSelf == false)
                    continue;

                ATinyStar tinyStar_ = tinyStars[curnt_tr.gameObject];
                Vector3 targ = (isScrollDown_ == false) ? tinyStar_.upsidePos : tinyStar_.downsidePos;

                Vector2 resultPos = Vector2.MoveTowards(
                    curnt_tr.position,
                    targ,
                    _tmpSpeed * Time.deltaTime
                    );


                #region ◆ Scale ◆
                float curntScale = getScaleFactor(tinyStar_, dist_limit, false);
                #endregion

                if (Vector2.Distance(resultPos, targ) <= 0.1f)
                {
                    put_one_object(tinyStar_, isScrollDown_, false);
                }
                else
                {
                    curnt_tr.localScale = new Vector3(curntScale, curntScale, 1f);
                    curnt_tr.position = resultPos;

                    #region ◆ Alpha ◆
                    if (scrollDir == BgScrollDir.ToCenter)
                    {
                        float curntAlpha = getAlphaFactor(tinyStar_, dist_limit);
                        tinyStar_.changeAlpha(curntAlpha);
                    }
                    #endregion
                }
            }// for (int i = 0; i < zoomingParent.childCount; i++)

            #region ◆ BackImage Moving ◆
            if (scrollDir == BgScrollDir.ToBottom)
                scrollingBg_forOneFrame(_tmpSpeed);
            #endregion

            yield return new WaitForEndOfFrame();

            #region ◆ 브레이크 작동되고 일정시간 지날경우 루프 종료 ◆
            passed_time = Time.time - saved_time;
            #endregion

            if (_breakTimeDur > 0f && (passed_time > _breakTimeDur))
            {
                break;
            }

            // The request is used once: the clock resets to zero and braking begins from the
            // current speed.
            if (mStopScrollingNow == true)
            {
                _breakTimeDur = breakTime;

                saved_time = Time.time;
                passed_time = Time.time - saved_time;
                _tmpBreakPower = _tmpSpeed / (breakTime * breakTime);

                mStopScrollingNow = false;
                _breakOn = true;
            }
        }// while (true)

        mCrtScrolling = null;
    }// IEnumerator CRT_DoInfinityScrolling()
    #endregion

    #region ◆ Back Image Moving process ◆
    /// <summary>
    /// Sprite mode moves bgScrollSpr toward bgMoveNext at the stars' speed and, within 0.1 of it,
    /// jumps the sprite back to the opposite end. Quad mode hands the direction, speed and maximum
    /// to a ScrollingUV on the quad, and does nothing if there is none.
    /// </summary>
    void scrollingBg_forOneFrame(float speed_)
    {
        if (scrollTarget == BgScrollTarget.Sprite_Moving)
        {
            if (Vector2.Distance(bgScrollSpr.transform.position, bgMoveNext) <= 0.1f)
            {
                resetBkgndMovingTarget(true);
            }
            else
            {
                Vector2 curntPos = Vector2.MoveTowards(
                    bgScrollSpr.transform.position,
                    bgMoveNext,
                    speed_ * Time.deltaTime
                    );

                bgScrollSpr.transform.position = curntPos;
            }
        }
        else if (scrollTarget == BgScrollTarget.Mesh_UVScrolling)
        {
            ScrollingUV tmpUVer = bgScrollQuad.GetComponent<ScrollingUV>();
            if (tmpUVer)
            {
                tmpUVer.doScroll_forOneFrame(
                    (mScrollingIsDown == false) ? ScrollingUV.ScrollTo.upside : ScrollingUV.ScrollTo.downside,
                    speed_,
                    maxSpeedOfStars
                    );
            }
        }
    }// void scrollingBg_forOneFrame(float speed_)

    /// <summary>
    /// With resetPosition_, a new random x is chosen and the sprite is placed at its starting end:
    /// a downward scroll puts it at bgMovableRT.y and aims at bgMovableLB.y, and an upward scroll
    /// does the reverse. Without it, x stays and only the target end changes.
    /// </summary>
    void resetBkgndMovingTarget(bool resetPosition_ = false)
    {
        if (resetPosition_ == true)
        {//-- 위치를 초기화 하는 경우 사이즈가 변화 되서 쥐구멍 생길 수 있니 주의 할 것
            bgMoveNext = (mScrollingIsDown == false)
                ? new Vector2(Random.Range(bgMovableLB.x, bgMovableRT.x), bgMovableRT.y)
                : new Vector2(Random.Range(bgMovableLB.x, bgMovableRT.x), bgMovableLB.y);

            bgScrollSpr.transform.position = new Vector2(
                bgMoveNext.x,
                (mScrollingIsDown == false) ? bgMovableLB.y : bgMovableRT.y);
        }
        else
        {
            bgMoveNext = (mScrollingIsDown == false)
                ? new Vector2(bgScrollSpr.transform.position.x, bgMovableRT.y)
                : new Vector2(bgScrollSpr.transform.position.x, bgMovableLB.y);
        }
    }
    #endregion
}// public class StarBkgndScroller : MonoBehaviour

/*
 * Clones each stage's planet object into NGUI grid cells to form a scrollable gallery. manualInit
 * must run first: it fills the two parallel lists, converts each clone for UI use and masks it.
 * resetToReachedPlanet then unmasks planets up to the reached index and centers the grid on that
 * planet. onCenteringFinished runs once centering ends and toggles the grid's centering component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// UGUI는 Galley View를 사용하기 힘든 조건임. 특정 문제 때문에 NGUI를 이용해, 별을 호출하고 이동시키는 것을 만들어놓음.
public class PlanetGalleryView_NGUI : MonoBehaviour
{
    [SerializeField]
    protected UIGrid mainGrid;

    List<int> m_PlanetIndexList = null;
    List<PlanetControl> m_PlanetList = null;

    bool mPlanetLoaded;
    public bool IsPlanetLoaded { get { return mPlanetLoaded; } }

    int centerPlanetIdx = -1;
    int ReachedPlanetIndex
    {
        get 
        {
            if (gameData.userData.reachStage > 5) // Stage 5 부터 별이 1개 보여야 함
            {
                // Computes floor(reachStage / 5) - 1. For example, reachStage 12 gives (12 - 2) /
                // 5 - 1 = 1, reachStage 10 gives 1, and reachStage 6 gives 0. The result is used
                // as a position in m_PlanetList, which holds only the stages that produced a
                // planet.
                int planetIndex = (gameData.userData.reachStage - gameData.userData.reachStage%5) / 5 - 1; 
                return planetIndex;
            }
            else 
             return 0;
        }
    }

    void Awake()
    {
        mPlanetLoaded = false;
    }

    public void manualInit( )
    {
        if (gameGlobal.stageManager == null)
        {
            Debug.LogWarning("PGUI: gameGlobal.stageManager -- is it ok?");
            mPlanetLoaded = false;
            return;
        }

        if (mainGrid == null)
        {
            Debug.LogWarning("PGUI: No Planet parent. make it UIGrid or UITable. \n manualInit() exit." );
            mPlanetLoaded = false;
            return;
        }

		m_PlanetIndexList = new List<int>();
		m_PlanetList = new List<PlanetControl>();

        // Clears cells from any earlier call, so calling manualInit again does not duplicate
        // planets.
        NGUITools.DestroyChildren(mainGrid.transform);

        // Walks stage numbers 1 through FinalStage inclusive and looks each one up in GDicStages
        // by that number.
        for (int i = 1; i <= gameConfig.stage.FinalStage; i++)
        {
            string planetName = "planet_" + i.ToString();
            Transform planetOrigin = null;
            if (gameGlobal.stageManager != null)
            {
                planetOrigin = gameGlobal.stageManager.GDicStages[i].transform.Find(planetName);
            }

            if (planetOrigin == null)
                continue; 

            if (planetOrigin.gameObject.GetComponent<PlanetControl>() == null)
                continue; 
            
            // 별은 UI Layer로 이동해서 사용해야 함. UIGrid / UITable의 대상이기 때문..
            int uiLayer = LayerMask.NameToLayer("NGUI");

            GameObject newPlanetWidget = NGUITools.AddChild(mainGrid.gameObject, uiLayer);
            if (newPlanetWidget == null)
            {
                Debug.LogWarningFormat("PGUI: widget create failed!");
                continue;
            }

            UIWidget widget = newPlanetWidget.AddComponent<UIWidget>();
            widget.width = 300;
            widget.height = 400;
            // Keeps the text after the first underscore, so "planet_3" becomes "PlanetWidget_3".
            widget.name = "PlanetWidget_" + planetOrigin.name.Substring(planetOrigin.name.IndexOf("_") + 1 );

            // Instantiates a copy of the stage's planet under the 300x400 widget, which the grid
            // lays out as one cell.
            GameObject newPlanet = NGUITools.AddChild(newPlanetWidget, planetOrigin.gameObject, uiLayer);

            if (newPlanet == null)
            {
                Debug.LogWarningFormat("PGUI: {0} not inited!", planetName);
                continue;
            }

            if (newPlanet.GetComponent<B2_Block>() != null)
            {
                UnityEngine.Object.Destroy(newPlanet.GetComponent<B2_Block>());
            }

            // Adds a 5x5 trigger box for clicks and drags, and the planet's polygon collider is
            // removed below.
            BoxCollider2D boxCollider = newPlanet.AddComponent<BoxCollider2D>();
            if (boxCollider != null)
            {
                boxCollider.enabled = true;
                boxCollider.size = new Vector2(5f, 5f);
                boxCollider.isTrigger = true; 
            }

            PolygonCollider2D polyCollder = newPlanet.GetComponent<PolygonCollider2D>();
            if (polyCollder != null)
            {
                UnityEngine.Object.Destroy(polyCollder);
            }

            // Moves the whole cloned hierarchy to the NGUI layer so the UI camera renders it and
            // hits its collider.
            NGUITools.SetChildLayer(newPlanet.transform, uiLayer);
            PlanetControl newPlanetControl = newPlanet.GetComponent<PlanetControl>();
            if (newPlanetControl == null)
            {
                UnityEngine.Object.Destroy(newPlanet);
                Debug.LogWarningFormat("PGUI: {0} has no PlanetControl script.", planetName );
                continue;
            }

            newPlanetControl.removeBossHpBarObject();

            if (newPlanet.GetComponent<UIDragScrollView>() == null)
            {
                newPlanet.AddComponent<UIDragScrollView>();
            }

            newPlanet.transform.localScale = new Vector3(60f, 60f, 1f);

            newPlanetControl.changeTo_MaskedStatus(true);

            // Both lists grow together, so m_PlanetList[i] belongs to stage m_PlanetIndexList[i].
            m_PlanetList.Add(newPlanetControl);
            m_PlanetIndexList.Add(i);
        }

		// Lays out the newly added cells once all of them exist.
		mainGrid.Reposition();

        centerPlanetIdx = ReachedPlanetIndex;


        mPlanetLoaded = true;
     }


    public void resetToReachedPlanet(int planetIdx_)
    {
        Debug.Log("PGUI: Reached Planet Index: " + planetIdx_);

        for (int i = 0; i < m_PlanetList.Count; i++)
        {
            Collider2D planetCollider = m_PlanetList[i].GetComponent<Collider2D>();
            if (planetCollider )
            {
                if (planetCollider.enabled == false)
                    planetCollider.enabled = true;
            }

            Boss_Block boss = m_PlanetList[i].GetComponent<Boss_Block>( );
            if (boss != null)
            {
                boss.showHPBar(false);
            }

            // Planets after the reached index stay masked. For example, a reached index of 1
            // unmasks positions 0 and 1.
            if (i > ReachedPlanetIndex)
            {
                m_PlanetList[i].changeTo_MaskedStatus(true);
            }
            else
            {
                m_PlanetList[i].changeTo_MaskedStatus(false);
            }
        }

        UICenterOnChild cellComp = mainGrid.GetComponent<UICenterOnChild>();
        if (cellComp)
        {
            // The finished callback uses the cached reference to know that this centering pass is
            // still pending.
            cellComp.onFinished = onCenteringFinished;
            mCeterChildCache = cellComp; 

            // Skips centering when the reached index is past the last loaded planet, which would
            // otherwise throw.
            if (m_PlanetList != null && m_PlanetList.Count > ReachedPlanetIndex)
            {
                cellComp.CenterOn(m_PlanetList[ReachedPlanetIndex].transform);
            }

            cellComp.enabled = true;
        }

    }

    UICenterOnChild mCeterChildCache;

    void onCenteringFinished()
    {
        if (mCeterChildCache)
        {
            // Turns the cached component off and clears the cache so later callbacks do nothing.
            // It then turns the grid's UICenterOnChild back on.
            mCeterChildCache.enabled = false;
            mCeterChildCache = null;

            if (mainGrid.GetComponent<UICenterOnChild>())
            {
                mainGrid.GetComponent<UICenterOnChild>().enabled = true;
            }
        }
    }

}

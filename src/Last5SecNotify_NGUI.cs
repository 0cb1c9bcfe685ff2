/*
 * Shows a number sprite for each countdown tick and fades it out, and hides it when the shop
 * transition fires. Handlers for the warning and shop-transition events are subscribed in OnEnable
 * and removed in OnDisable. The warning tweens alpha from 1 to 0 with LeanTween. The shop handler
 * cancels that tween and restores the sprite before hiding it.
 */
using UnityEngine;

public class Last5SecNotify_NGUI : MonoBehaviour
{
    public UnityEngine.Sprite[] numberSprite;
    public UI2DSprite targetSprite;
    LTDescr m_ltdesc;

    void OnEnable ()
    {
        uiReact.notify5SecWarning += notify5SecWarning;
        gameFlow.goToShop += onPlayerDead;
    }

    void OnDisable()
    {
        uiReact.notify5SecWarning -= notify5SecWarning;
        gameFlow.goToShop -= onPlayerDead;
    }

    void notify5SecWarning( int time_ )
    {
        if (!targetSprite.gameObject.activeSelf)
        {
            targetSprite.gameObject.SetActive(true);
        }

        // Ticks are 1-based, so time_ 5 maps to numberSprite[4]. numberSprite must hold at least
        // time_ entries.
        int idx_ = time_ - 1;
        targetSprite.sprite2D = numberSprite[idx_];
         
        targetSprite.alpha = 1.0f;
 
        m_ltdesc = LeanTween.value( targetSprite.gameObject, onAlphaUpdate, 1.0f, 0.0f, gameConfig.timeDur.shortTime );
    }

    void onAlphaUpdate( float v_ )
    {
        targetSprite.alpha = v_;
    }

    void onPlayerDead()
    {
        if (m_ltdesc != null)
        {
            // Cancels every tween on the sprite's GameObject, so a fade in progress cannot reapply
            // alpha after the reset below.
            LeanTween.cancel( targetSprite.gameObject );
        }

        // Index 4 is the sprite shown for time_ 5, so the next reveal starts from that digit at
        // full opacity.
        targetSprite.sprite2D = numberSprite[4];
        targetSprite.alpha = 1.0f;

        targetSprite.gameObject.SetActive(false);

    }

 
}

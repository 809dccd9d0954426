using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows at most one of four tip panels at a time; each pops in with a scale tween and fades out
/// with an alpha tween five seconds later.
/// </summary>
public class TipBombBoxScirpt : MonoBehaviour
{
    #region Inspector
    /// <summary>
    /// Set in Awake, so callers must not use it before this component has woken; a second instance
    /// replaces the first.
    /// </summary>
    public static TipBombBoxScirpt instace;
    public GameObject _panel_obj_calen;
    public GameObject _panel_obj_beau;
    public GameObject _panel_obj_sleep;
    public GameObject _panel_obj_eat;
    #endregion
    #region Varibles

    /// <summary>
    /// One flag per panel; true means the panel may still be shown. Showing clears it, so each tip
    /// shows once unless a caller passes true to re-arm it.
    /// </summary>
    private bool is_show1 = true;
    private bool is_show2 = true;
    private bool is_show3 = true;
    private bool is_show4 = true;
    #endregion
    // Use this for initialization
  
    void Start()
    {
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        instace = this;
    }


    /// <summary>
    /// Checks the object visible.
    /// </summary>
    /// <param name="obj">Object.</param>

    void  CheckObjVisible(GameObject obj )
    {
        // Hides every panel other than obj. All four fields must be assigned, because a null field
        // throws here even when obj is one of the others.
        if (_panel_obj_calen!=obj )
        {
            _panel_obj_calen.SetActive(false);
        }
        if (_panel_obj_beau!=obj )
        {
            _panel_obj_beau.SetActive(false);
        }
        if (_panel_obj_sleep!=obj )
        {
            _panel_obj_sleep.SetActive(false);
        }
        if (_panel_obj_eat!=obj)
        {
            _panel_obj_eat.SetActive(false);
        }
    }

    #region Clean

    /// <summary>
    /// Panels the show clean.
    /// </summary>
    /// <param name="clean">If set to <c>true</c> clean.</param>
    public void PanelShowClean(bool clean = false)
    {
       
        // Passing true re-arms the flag before the test. Passing false never resets it, so a panel
        // already shown stays hidden.
        if (clean)
        {
            is_show1 = clean;
        }
        if (!is_show1)
        {
            return;
        }
        // The flag is cleared even when the panel field is null, so that call still uses up the
        // one showing.
        is_show1 = false;
        if (_panel_obj_calen != null)
        {
            _panel_obj_calen.SetActive(true);
            // The panel must carry a TweenScale; ResetToBeginning before PlayForward replays the
            // pop from its start each time.
            TweenScale tween = _panel_obj_calen.GetComponent<TweenScale>();
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.PlayForward();
            // The fade is scheduled before the other panels are hidden; it keeps running even if
            // this panel is hidden early.
            StartCoroutine(HidPanleClean());
            // Runs after this panel is activated, so the panel just shown is the one left on.
            CheckObjVisible(_panel_obj_calen);
        }
      
    }


    /// <summary>
    /// Panels the hide clean.
    /// </summary>
    public void PanelHideClean()
    {
        if (_panel_obj_calen != null)
        {
            // Returns early when the panel is already hidden, so the alpha reset below only runs
            // for a visible panel.
            if (!_panel_obj_calen.activeSelf)
                return;
            // Restores full alpha that the fade lowered, so the next showing does not start
            // transparent.
            _panel_obj_calen.GetComponent<UISprite>().alpha = 1;
            _panel_obj_calen.SetActive(false);
        }
    }

    /// <summary>
    /// Hids the panle clean.
    /// </summary>
    /// <returns>The panle clean.</returns>
    IEnumerator HidPanleClean()
    {
        // Five seconds after showing. The coroutine stops if this component's object is disabled
        // or destroyed first.
        yield return new WaitForSeconds(5);
        // The panel must carry a TweenAlpha; hiding is left to PanelCleanEnd, which reads like a
        // tween finish callback.
        var ts = _panel_obj_calen.GetComponent<TweenAlpha>();
        ts.enabled = true;
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    /// <summary>
    /// Panels the clean end.
    /// </summary>
    public void PanelCleanEnd()
    {
        // Same as PanelHideClean.
        PanelHideClean();
    }
    #endregion
    #region Beautify

    /// <summary>
    /// Panels the show beau.
    /// </summary>
    /// <param name="beau">If set to <c>true</c> beau.</param>
    public void PanelShowBeau(bool beau = false)
    {
        // Same rule as the clean panel: true re-arms, false never resets.
        if (beau)
        {
            is_show2 = beau;
        }
        if (!is_show2)
        {
            return;
        }
        is_show2 = false;
        if (_panel_obj_beau != null)
        {
            _panel_obj_beau.SetActive(true);
            TweenScale tweens = _panel_obj_beau.GetComponent<TweenScale>();
            tweens.enabled = true;
            tweens.ResetToBeginning();
            tweens.PlayForward();
            StartCoroutine(HidPanleBeau());
            CheckObjVisible(_panel_obj_beau);
        }
    }


    /// <summary>
    /// Gives panel hide.
    /// </summary>
    public void PanelHideBeau()
    {
        if (_panel_obj_beau != null)
        {
            if (!_panel_obj_beau.activeSelf)
                return;
            // Restores full alpha before hiding, so the next fade starts from opaque.
            _panel_obj_beau.GetComponent<UISprite>().alpha = 1;
            _panel_obj_beau.SetActive(false);
        }
    }

    /// <summary>
    /// Hids the panle beau.
    /// </summary>
    /// <returns>The panle beau.</returns>
    IEnumerator HidPanleBeau()
    {
        yield return new WaitForSeconds(5);
        var ts = _panel_obj_beau.GetComponent<TweenAlpha>();
        ts.enabled = true;
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    /// <summary>
    /// Panels the beau end.
    /// </summary>
    public void PanelBeauEnd()
    {
        PanelHideBeau();
    }
    #endregion
    #region Sleep


    /// <summary>
    /// Panels the show sleep.
    /// </summary>
    /// <param name="sleep">If set to <c>true</c> sleep.</param>
    public void PanelShowSleep(bool sleep = false)
    {
        // Same rule as the clean panel: true re-arms, false never resets.
        if (sleep)
        {
            is_show3 = sleep;
        }
        if (!is_show3)
        {
            return;
        }
        is_show3 = false;
        if (_panel_obj_sleep != null)
        {
            _panel_obj_sleep.SetActive(true);
            TweenScale tweens = _panel_obj_sleep.GetComponent<TweenScale>();
            tweens.enabled = true;
            tweens.ResetToBeginning();
            tweens.PlayForward();
            StartCoroutine(HidPanleSleep());
            CheckObjVisible(_panel_obj_sleep);
        }
    }


    /// <summary>
    /// Panels the hide sleep.
    /// </summary>
    public void PanelHideSleep()
    {
        if (_panel_obj_sleep != null)
        {
            if (!_panel_obj_sleep.activeSelf)
                return;
            // Restores full alpha before hiding, so the next fade starts from opaque.
            _panel_obj_sleep.GetComponent<UISprite>().alpha = 1;
            _panel_obj_sleep.SetActive(false);
        }
    }

    /// <summary>
    /// Hids the panle sleep.
    /// </summary>
    /// <returns>The panle sleep.</returns>
    IEnumerator HidPanleSleep()
    {
        yield return new WaitForSeconds(5);
        var ts = _panel_obj_sleep.GetComponent<TweenAlpha>();
        ts.enabled = true;
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    /// <summary>
    /// Panels the sleep end.
    /// </summary>
    public void PanelSleepEnd()
    {
        PanelHideSleep();
    }
   

    #endregion


    #region Eat

    /// <summary>
    /// Panels the show eat.
    /// </summary>
    /// <param name="eat">If set to <c>true</c> eat.</param>
    public void PanelShowEat(bool eat = false)
    {
        // Same rule as the clean panel: true re-arms, false never resets.
        if (eat)
        {
            is_show4 = eat;
        }
        if (!is_show4)
        {
            return;
        }
        is_show4 = false;
        if (_panel_obj_eat != null)
        {
            _panel_obj_eat.SetActive(true);
            TweenScale tweens = _panel_obj_eat.GetComponent<TweenScale>();
            tweens.enabled = true;
            tweens.ResetToBeginning();
            tweens.PlayForward();
            StartCoroutine(HidPanleEat());
            CheckObjVisible(_panel_obj_eat);
        }
    }


    /// <summary>
    /// Panels the hide eat.
    /// </summary>
    public void PanelHideEat()
    {
        if (_panel_obj_eat != null)
        {
            if (!_panel_obj_eat.activeSelf)
                return;
            // Restores full alpha before hiding, so the next fade starts from opaque.
            _panel_obj_eat.GetComponent<UISprite>().alpha = 1;
            _panel_obj_eat.SetActive(false);
        }
    }

    /// <summary>
    /// Hids the panle eat.
    /// </summary>
    /// <returns>The panle eat.</returns>
    IEnumerator HidPanleEat()
    {
        yield return new WaitForSeconds(5);
        var ts = _panel_obj_eat.GetComponent<TweenAlpha>();
        ts.enabled = true;
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    /// <summary>
    /// Panels the eat end.
    /// </summary>
    public void PanelEatEnd()
    {
        PanelHideEat();
    }

    #endregion
}

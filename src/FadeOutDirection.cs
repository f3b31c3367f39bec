/*
 * Covers the screen with a tinted fade layer and, optionally, a looping loading icon. FadeIn
 * activates the object and tweens the layer's alpha up from zero. FadeOut or FadeOut_W then tints
 * the layer black or white and tweens its alpha back to zero, and FinishOut deactivates the object
 * and invokes OnCompleteListener. IsFade reports true from FadeIn until FinishOut runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NorveRio;

public class FadeOutDirection : NHGameObject
{
    public GameObject black;
    public GameObject loading;

    public List<Sprite> loadingSprites = new List<Sprite>();
    /// <summary>
    /// Defaults to an empty action so FinishOut can call it without a null check.
    /// </summary>
    public System.Action OnCompleteListener = () => { };

    /// <summary>
    /// A shared duration that each public fade call sets and that FadeOutWait reads one frame
    /// later.
    /// </summary>
    private float time = 0.3f;

    private bool isActive = false;

    public void FadeIn(float t = 0.3f, bool is_show_loading = true)
    {
        this.time = t;
        this.isActive = true;
        gameObject.SetActive(true);

        if (is_show_loading)
        {
            loading.SetActive(true);
            // Started by name so that FadeOutWait can stop it with StopCoroutine(string).
            StartCoroutine("loadingSpriteAnimation");
        }

        black.renderer.material.color = Color.black;
        Hashtable args = new Hashtable();
        args.Add(iTweenKey.A, 0);
        args.Add(iTweenKey.TIME, time);
        iTween.FadeFrom(black, args);
        args.Add(iTweenKey.ON_COMPLETE, "FinishIn");
        args.Add(iTweenKey.ON_COMPLETE_TARGET, gameObject);
    }

    public void FadeOut(float t = 0.5f)
    {
        // When the object is inactive nothing starts, so FinishOut and OnCompleteListener do not
        // run for this call.
        if (gameObject.activeInHierarchy)
        {
            this.time = t;
            StartCoroutine(FadeOutWait(Color.black));
        }
    }

    public void FadeOut_W(float t = 0.5f)
    {
        if (gameObject.activeInHierarchy)
        {
            this.time = t;
            StartCoroutine(FadeOutWait(Color.white));
        }
    }

    private IEnumerator FadeOutWait(Color col)
    {
        yield return null;
        StopCoroutine("loadingSpriteAnimation");
        loading.SetActive(false);
        black.renderer.material.color = col;
        Hashtable table = new Hashtable();
        table.Add(iTweenKey.A, 0);
        table.Add(iTweenKey.TIME, time);
        // iTween calls FinishOut by name on this object when the tween ends.
        table.Add(iTweenKey.ON_COMPLETE, "FinishOut");
        table.Add(iTweenKey.ON_COMPLETE_TARGET, gameObject);
        iTween.FadeTo(black, table);
    }

    // Use this for initialization
    void Start()
    {

    }

    private void FinishIn()
    {
    }

    private void FinishOut()
    {
        gameObject.SetActive(false);
        this.isActive = false;
        OnCompleteListener();
    }

    private IEnumerator loadingSpriteAnimation()
    {
        int index = 0;
        while (true)
        {
            // Shows a new sprite every 0.25 s and wraps to the start, so four sprites give a
            // one-second loop. The list must not be empty, because index 0 is read first.
            loading.GetComponent<SpriteRenderer>().sprite = loadingSprites[index];
            yield return new WaitForSeconds(0.25f);
            index++;
            if (index == loadingSprites.Count)
            {
                index = 0;
            }
        }
    }

    public void SetAspectPos()
    {
        AddPositionX(loading, -40f);
    }

    public bool IsFade()
    {
        return this.isActive;
    }
}

/*
 * Shows the startup logo while the Intro scene loads additively, then removes itself and hands
 * over to Intro's login setup behind a fade.
 */
#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class CorpLogo : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
        StartCoroutine(LoadLoginScene());
    }

    public IEnumerator LoadLoginScene()
    {
        var async = Application.LoadLevelAdditiveAsync("Intro");
        // The loop yields once per frame until the additive load reports done, so the 1.5 s hold
        // starts only after Intro exists.
        while (!async.isDone)
        {
            yield return true;
        }

        yield return new WaitForSeconds(1.5f);

        // A first fade is started only when the screen colour isn't already black, and 0.9 s pass
        // before teardown.
        if (ScreenFade.CurrentColor != Color.black)
        {
            Logger.Log.Invoke("ScreenFade.Fade >>> 1!!!");
            ScreenFade.Fade(Color.black, 0, 1, 0.8f, 0, false, null);

            yield return new WaitForSeconds(0.9f);
        }

        Destroy(gameObject);

        // Unity defers Destroy to the end of the frame, so this fade still starts; its callback
        // runs InitLoginScene on Intro.instance.
        ScreenFade.Fade(Color.black, 1, 0, 0, 0, false, () => { Intro.instance.InitLoginScene(); });
        Logger.Log.Invoke("ScreenFade.Fade >>> 2!!!");
    }
}

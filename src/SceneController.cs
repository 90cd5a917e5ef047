/*
 * Loading-screen controller. On Start it shows a random tip, animates the loading jewels and loads
 * LPCommon._nextScene additively. Once the scene and its controller report ready, it updates the
 * LPCommon scene bookkeeping, fades the screen and destroys its own GameObject, whose OnDestroy
 * releases unused assets.
 */
using UnityEngine;
using System.Collections;

public class SceneController : MonoBehaviour 
{
    public UILabel _tipContent;
    public GameObject[] _loadingAni;
    public UISprite[] _loadingImg;

	private bool isLoad=false;

 	private float time;
	// Use this for initialization
	void Start () 
	{
        // Random.Range with int arguments excludes the upper bound, so the keys run from tip_1 to
        // tip_11.
        string strID = "tip_" + Random.Range(1, 12).ToString();
        _tipContent.text = Localization.Get(strID);

        time = Time.time;

        StartCoroutine(ShowLoadingAni());
        StartCoroutine(StartLoad());
	}

    IEnumerator ShowLoadingAni()
    {
        // Waiting one frame lets StartLoad, started just after this, set isLoad first; otherwise
        // the loop would see false and end at once.
        yield return null;

        // isLoad is never cleared, so the jewels keep cycling until this object is destroyed.
        while (isLoad == true)
        {
            for (int i = 0; i < _loadingAni.Length; ++i)
            {
                // Each jewel jumps, swaps to its _wow sprite 0.2 s later, then drops and gets its
                // sprite back after another 0.1 s; _loadingImg needs at least as many entries as
                // _loadingAni.
                _loadingAni[i].GetComponent<Animation>().Play("jewel_jumping");
                yield return new WaitForSeconds(0.2f);
                string sptName = _loadingImg[i].spriteName;
                _loadingImg[i].spriteName = sptName + "_wow";
                yield return new WaitForSeconds(0.1f);
                _loadingAni[i].GetComponent<Animation>().Play("jewel_down");
                _loadingImg[i].spriteName = sptName;
            }
        }       
    }

    void OnDestroy()
    {
        _tipContent = null;

        for (int i = 0; i < _loadingAni.Length; ++i)
            _loadingAni[i] = null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

	public IEnumerator StartLoad()
	{
        // Guards against a second load if the coroutine is started again.
        if (isLoad == false)
        {
            isLoad = true;

            if (LPPopupController.instance) LPPopupController.instance.ResetRoot(false);

            AsyncOperation async = Application.LoadLevelAdditiveAsync(LPCommon._nextScene);
            while (!async.isDone)
            {
                yield return true;
            }

            LPCommon._preScene = LPCommon._curScene;
            LPCommon._curScene = LPCommon._nextScene;
            LPCommon._loadingScene = false;

            // Polls until the loaded scene's controller instance exists and reports ready, so the
            // fade only reveals a prepared scene.
            if (LPCommon._curScene == "Stage")
            {
                // Scene 로딩이 끝나고 Instance화 되는 타이밍을 확인.
                while (StageControl.instance == null)
                {
                    yield return null;
                }

                // StartGameUI runs from the completion action once the final fade finishes.
                LPCommon._completeChangeSceneAction += StageControl.instance.StartGameUI;
                        
                while(StageControl.instance._isLoaded == false)
                    yield return null;
            }
			else if (LPCommon._curScene == "NewLobby")
			{
				// Scene 로딩이 끝나고 Instance화 되는 타이밍을 확인.
				while (NewLobbyControl.instance == null)
				{
					yield return null;
				}

				NewLobbyControl.instance.NewLobbyActivate();

                while(NewLobbyControl.instance.isAllReady == false)
                    yield return null;
			}

            // Waits 1.2 s, slightly longer than the 1.1 passed to the fade, before starting the
            // fade that reveals the new scene.
            if(ScreenFade.CurrentColor != Color.black)
            {
                ScreenFade.Fade(Color.black, 0, 1f, 1.1f);
                yield return new WaitForSeconds(1.2f);
            }
            
            ScreenFade.Fade(Color.black, 1, 0f, 1.1f, 0.0f, false, delegate()
                {
                    if (LPCommon._completeChangeSceneAction != null)
                        LPCommon._completeChangeSceneAction();
                });

            // Destroy takes effect at the end of the frame, so the logging below still runs.
            GameObject.Destroy(gameObject);
            
            Logger.Log("***StartLoad Done***");
            Logger.Log("StartLoad Time = " + (Time.time - time));
            time = Time.time;
        }
	}
}

/*
 * Runs a looping "all gold" celebration made of sprite and animation effects. ShowAllGoldEff turns
 * on the top stars and starts four coroutines. They cycle the middle stars, play a firework
 * sequence at random spots, highlight random level buttons with a medal effect and flash effects
 * along random roads. Each loop waits a random delay between rounds. isShown keeps the effect from
 * starting twice, InitGoldEff and OnDisable stop and hide it, and ActivateAllGoldEff only toggles
 * visibility. The medal and road loops share preIndex for their random picks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HorizontalStageAllGoldEff : MonoBehaviour
{

    /// <summary>
    /// Last index drawn by ShowMedalEff or ShowRoadEff, with -1 before any draw. Both loops read
    /// and write it, so each new pick is compared with whichever loop drew last.
    /// </summary>
    private int preIndex = -1;

    // 120도 별 이펙트
    public UISpriteAnimation[] _topEff;

    // 중앙 별 이펙트(폭발 이펙트 안에 있음)
    public UISprite[] _middleStarEff;

    // 중앙 폭발 이펙트
    public GameObject _middleFireEff;
    public Animation _middleFireTrail;
    public Animation _middleFireLight;
    public Animation _middleFireFadeOut;
    public UISpriteAnimation _middleFireBomb;

    // 메달 이펙트
    public GameObject _medalEff;
    public UISpriteAnimation _medalLight;
    public UISprite _medalStar;

    // 도로 이펙트
    public HorizontalRoadEff[] _roadEff;

    // 이펙트 작동중 여부
    public bool isShown = false;

    #region Component management

    /// <summary>
    /// Clears every serialized reference, array slots included. Unlike OnDisable, it does not
    /// null-check the arrays.
    /// </summary>
    public void OnDestroy()
    {
        for (int i = 0; i < _topEff.Length; ++i)
        {
            _topEff[i] = null;
        }

        for (int i = 0; i < _middleStarEff.Length; ++i)
        {
            _middleStarEff[i] = null;
        }

        for (int i = 0; i < _roadEff.Length; i++)
        {
            _roadEff[i] = null;
        }

        _middleFireTrail = null;
        _middleFireLight = null;
        _middleFireFadeOut = null;
        _middleFireBomb = null;
        _middleFireEff = null;

        _medalLight = null;
        _medalStar = null;
        _medalEff = null;
    }

    /// <summary>
    /// Hides every effect, stops the running effect loops and clears isShown.
    /// </summary>
    public void InitGoldEff()
    {
        isShown = false;
        // StopAllCoroutines ends all four loops, whether they were started by name or by
        // enumerator.
        StopAllCoroutines();

        // 120도 타겟 별 이펙트
        for (int i = 0; i < _topEff.Length; i++)
        {
            _topEff[i].StopAnimation();
            _topEff[i].gameObject.SetActive(false);
        }

        // 중앙 별 이펙트
        for (int i = 0; i < _middleStarEff.Length; i++)
        {
            _middleStarEff[i].gameObject.SetActive(false);
        }

        // 도로 이펙트
        for (int i = 0; i < _roadEff.Length; i++)
        {
            _roadEff[i].HideRoadEff();
        }

        // 폭발 이펙트
        _middleFireEff.gameObject.SetActive(false);

        // 메달 타겟팅 이펙트
        _medalEff.SetActive(false);
        _medalLight.StopAnimation();
        _medalLight.gameObject.SetActive(false);
        // Stops the medal star's Animation so the next Play in ShowMedalEff starts the clip from
        // the beginning.
        _medalStar.GetComponent<Animation>().Stop();
        _medalStar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns early when already shown, so repeated calls do not stack duplicate coroutines. A
    /// null buttons or roads list skips only its own loop.
    /// </summary>
    public void ShowAllGoldEff(List<HorizontalButton> buttons, List<HorizontalRoad> roads)
    {
        if (isShown)
        {
            return;
        }

        isShown = true;

        ParentHasChanged();

        // i 120도 타겟 하늘에서 별 이펙트
        for (int i = 0; i < _topEff.Length; i++)
        {
            _topEff[i].Reset();
            _topEff[i].gameObject.SetActive(true);
        }

        // k 중앙 폭발 별 이펙트
        StartCoroutine("ShowStarEff");

        // i 중앙 폭죽 터지는 이펙트
        StartCoroutine("ShowFireEff");

        if (buttons != null)
        {
            // j 메달 우르르 타겟팅 이펙트
            StartCoroutine(ShowMedalEff(buttons));
        }

        // ii 좌우 길 따라가면서 터지는 이펙트
        if (roads != null)
        {
            StartCoroutine(ShowRoadEff(roads));
        }
    }

    /// <summary>
    /// Works only while shown and leaves the coroutines running. It toggles the medal, middle stars
    /// and top stars, but not the fire or road effects. A running loop may switch a hidden object
    /// back on at its next step.
    /// </summary>
    public void ActivateAllGoldEff(bool bActivate)
    {
        if (isShown == false)
        {
            return;
        }

        _medalEff.SetActive(bActivate);
        for (int i = 0; i < _middleStarEff.Length; ++i)
        {
            _middleStarEff[i].gameObject.SetActive(bActivate);
        }
        for (int i = 0; i < _topEff.Length; ++i)
        {
            _topEff[i].gameObject.SetActive(bActivate);
        }
    }

    // 이펙트 
    private void OnDisable()
    {
        // Resetting isShown lets a later ShowAllGoldEff start again. The null checks let this run
        // even when arrays or entries are unassigned.
        isShown = false;

        // 120도 방향 별 이펙트 정지
        if (_topEff != null)
        {
            for (int i = 0; i < _topEff.Length; i++)
            {
                if (_topEff[i] != null)
                {
                    _topEff[i].StopAnimation();
                    _topEff[i].gameObject.SetActive(false);
                }
            }
        }

        // 로드 이펙트 정지
        if (_roadEff != null)
        {
            for (int i = 0; i < _roadEff.Length; ++i)
            {
                if (_roadEff[i] != null)
                {
                    _roadEff[i].HideRoadEff();
                }
            }
        }

        StopCoroutine("ShowStarEff");
        StopCoroutine("ShowFireEff");
        StopCoroutine("ShowMedalEff");
        StopCoroutine("ShowRoadEff");
    }

    #endregion

    #region Private fuction

    // 메달 빛나는거 이펙트
    private IEnumerator ShowMedalEff(List<HorizontalButton> buttons)
    {
        List<HorizontalButton> lstButtons = new List<HorizontalButton>();
        foreach (HorizontalButton b in buttons)
        {
            // Keeps only entries whose exact runtime type is HorizontalLevel, so subclasses of
            // HorizontalLevel are left out as well.
            if (b.GetType() == typeof(HorizontalLevel))
            {
                lstButtons.Add(b as HorizontalLevel);
            }
        }

        if (lstButtons.Count == 0)
        {
            yield break;
        }

        while (gameObject.activeSelf)
        {
            // Example: with three buttons and preIndex 1, draws repeat until they give 0 or 2.
            // With one button and preIndex 0, no draw happens and index 0 is reused. With one
            // button and preIndex -1, a single draw gives 0.
            int rand = preIndex;
            // With two or more entries this redraws until the pick differs from preIndex. A
            // negative or out-of-range preIndex forces at least one draw.
            while (preIndex == rand && (lstButtons.Count > 1 || rand < 0 || rand >= lstButtons.Count))
            {
                rand = Random.Range(0, lstButtons.Count);
            }
            preIndex = rand;
            HorizontalButton b = lstButtons[rand];

            // A null entry ends the medal loop rather than skipping to another button.
            if (b == null)
            {
                break;
            }

            _medalEff.transform.position = b.GetGlobalButtonPosition();
            _medalEff.SetActive(true);

            // 금
            _medalLight.gameObject.SetActive(true);
            _medalLight.StopAnimation();
            // Reset restarts the sprite animation, and the loop below then yields one frame at a
            // time until isPlaying clears.
            _medalLight.Reset();
            while (_medalLight.isPlaying)
            {
                yield return null;
            }
            _medalLight.gameObject.SetActive(false);

            // 별
            _medalStar.gameObject.SetActive(true);
            _medalStar.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(_medalStar.GetComponent<Animation>()["lb_allgold_medal"].length);
            _medalStar.gameObject.SetActive(false);

            // Pauses 0.2 to 0.7 seconds before highlighting the next button.
            yield return new WaitForSeconds(Random.Range(0.2f, 0.7f));
        }
        yield return null;
    }

    // 도로 반짝이는거 이펙트
    private IEnumerator ShowRoadEff(List<HorizontalRoad> roads)
    {
        List<HorizontalRoad> lstRoads = new List<HorizontalRoad>();
        foreach (HorizontalRoad r in roads)
        {
            // Only these eight categories can get a road effect; roads of any other category never
            // show one.
            if (r.category == RoadCategory.SIEO ||
                r.category == RoadCategory.SIWO ||
                r.category == RoadCategory.NIEO ||
                r.category == RoadCategory.NIWO ||
                r.category == RoadCategory.EISO ||
                r.category == RoadCategory.EINO ||
                r.category == RoadCategory.WISO ||
                r.category == RoadCategory.WINO)
            {
                lstRoads.Add(r);
            }
        }

        if (lstRoads.Count == 0)
        {
            yield break;
        }

        while (gameObject.activeSelf)
        {
            int rand = preIndex;
            // Same redraw rule as the medal loop. Because preIndex is shared, the index is
            // compared with the medal loop's last pick whenever that ran more recently.
            while (preIndex == rand && (lstRoads.Count > 1 || rand < 0 || rand >= lstRoads.Count))
            {
                rand = Random.Range(0, lstRoads.Count);
            }
            preIndex = rand;
            HorizontalRoad r = lstRoads[rand];

            if (r == null)
            {
                break;
            }

            HorizontalRoadEff eff = null;
            // The loop does not break, so the last idle entry in the array wins. If every effect
            // is playing, this round shows nothing but still waits.
            foreach (HorizontalRoadEff rf in _roadEff)
            {
                if (rf.isPlaying == false)
                {
                    eff = rf;
                }
            }

            if (eff != null)
            {
                eff.SetRoadEff(r.category, r.GetGlobalLocation());
            }

            yield return new WaitForSeconds(Random.Range(0.3f, 0.7f));
        }
        yield return null;
    }

    // 폭죽 터지는 이펙트 
    private IEnumerator ShowFireEff()
    {
        while (gameObject.activeSelf)
        {
            // 이펙트 초기화
            _middleFireTrail.gameObject.SetActive(false);
            _middleFireLight.gameObject.SetActive(false);
            _middleFireBomb.gameObject.SetActive(false);
            _middleFireFadeOut.gameObject.SetActive(false);

            // 이펙트 랜덤 생성
            int firePosX = Random.Range(-200, 200);
            int firePosY = Random.Range(-300, 300);
            _middleFireEff.SetActive(true);

            _middleFireEff.transform.localPosition = new Vector3(firePosX, firePosY, 0f);
            _middleFireEff.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));

            // 불꽃 추진되는 연기
            _middleFireTrail.gameObject.SetActive(true);
            _middleFireTrail.Play("lb_allgold_firetrail");
            // Waits 0.1 s less than the trail clip, so the light and bomb start just before the
            // trail ends. For example, a 0.8 s clip brings the light in at 0.7 s.
            yield return new WaitForSeconds(_middleFireTrail["lb_allgold_firetrail"].length - 0.1f);

            // 폭발 일으키는 빛
            _middleFireLight.gameObject.SetActive(true);
            _middleFireLight.Play();

            // 폭발+별 이펙트
            _middleFireBomb.StopAnimation();
            _middleFireBomb.Reset();
            _middleFireBomb.gameObject.SetActive(true);
            // Start is called right after Reset to begin playback, and the loop below waits until
            // isPlaying clears.
            _middleFireBomb.Start();

            while (_middleFireBomb.isPlaying)
            {
                yield return null;
            }

            // 폭발+별 이펙트 정지
            _middleFireBomb.gameObject.SetActive(false);

            // 구름 퍼지는 이펙트
            _middleFireFadeOut.gameObject.SetActive(true);
            // The rotation is reset before the fade-out, so the cloud plays upright while the
            // trail and bomb played at the random angle.
            _middleFireEff.transform.localEulerAngles = Vector3.zero;
            _middleFireFadeOut.Play("lb_allgold_fadeout");

            yield return new WaitForSeconds(_middleFireFadeOut["lb_allgold_fadeout"].length);

            // 구름 퍼지는 이펙트 정지
            _middleFireFadeOut.gameObject.SetActive(false);
            _middleFireEff.SetActive(false);
            // Gap of 0.1 to 0.4 seconds before the next firework.
            yield return new WaitForSeconds(Random.Range(0.1f, 0.4f));
        }
        yield return null;
    }

    // 별 반짝이는 이펙트
    private IEnumerator ShowStarEff()
    {
        while (gameObject.activeSelf)
        {
            // Moves each star in turn to x in -200..199 and y in -350..349, replays it and waits
            // 0.3 to 0.5 s. Stars stay active between cycles and are only moved and replayed.
            for (int i = 0; i < _middleStarEff.Length; i++)
            {
                int posX = Random.Range(-200, 200);
                int posY = Random.Range(-350, 350);

                _middleStarEff[i].gameObject.transform.localPosition = new Vector3(posX, posY, 0);
                _middleStarEff[i].gameObject.SetActive(true);
                _middleStarEff[i].GetComponent<Animation>().Play();

                float randTime = Random.Range(0.3f, 0.5f);
                yield return new WaitForSeconds(randTime);
            }
        }
        yield return null;
    }

    // UITexture Render 문제
    private void ParentHasChanged()
    {
        // Without the includeInactive argument, GetComponentsInChildren returns widgets on active
        // objects only, so inactive children are not notified here.
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in widgets)
        {
            w.ParentHasChanged();
        }
    }

    #endregion
}

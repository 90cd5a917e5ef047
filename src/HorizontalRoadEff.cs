/*
 * Plays a one-shot light animation at a road piece. SetRoadEff moves the object to a world
 * position, turns _anchor to the angles listed for the given RoadCategory and shows it. It then
 * starts a coroutine that plays the "lb_allgold_road" clip and hides _anchor once the clip's
 * length has passed. HideRoadEff cancels that coroutine and hides the effect early. isPlaying
 * reports whether _anchor is still active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorizontalRoadEff : MonoBehaviour
{
    [SerializeField]
    private Animation   _light;
    [SerializeField]
    private Transform   _anchor;

    /// <summary>
    /// Kept so that a restart or HideRoadEff can cancel the pending hide.
    /// </summary>
    private Coroutine   _showRoutine;

    public bool isPlaying { get { return _anchor.gameObject.activeSelf; } }

    public void OnDestroy()
    {
        _light = null;        
        _anchor = null;
    }

    public void HideRoadEff()
    {
        if (_showRoutine != null) StopCoroutine(_showRoutine);
        _showRoutine = null;
        // These checks let HideRoadEff run even after OnDestroy has cleared the references.
        if (_light) _light.Stop("lb_allgold_road");
        if (_anchor) _anchor.gameObject.SetActive(false);
    }

    public void SetRoadEff(RoadCategory category, Vector3 globalPosition)
    {
        transform.position = globalPosition;

        switch (category)
        {
            case RoadCategory.EINO:
                _anchor.localEulerAngles = new Vector3(0f, 180f, 180f);
                break;
            case RoadCategory.EISO:
                _anchor.localEulerAngles = new Vector3(0f, 0f, 0f);
                break;
            case RoadCategory.NIEO:
                _anchor.localEulerAngles = new Vector3(0f, 0f, 270f);
                break;
            case RoadCategory.NIWO:
                _anchor.localEulerAngles = new Vector3(0f, 180f, 270f);
                break;
            case RoadCategory.SIEO:
                _anchor.localEulerAngles = new Vector3(0f, 180f, 90f);
                break;
            case RoadCategory.SIWO:
                _anchor.localEulerAngles = new Vector3(0f, 0f, 90f);
                break;
            case RoadCategory.WINO:
                _anchor.localEulerAngles = new Vector3(0f, 0f, 180f);
                break;
            case RoadCategory.WISO:
                _anchor.localEulerAngles = new Vector3(0f, 180f, 0f);
                break;
            // A category not listed here keeps _anchor's previous rotation.
            default:
                break;
        }

        _anchor.gameObject.SetActive(true);
        // The earlier coroutine is stopped first. Otherwise its delayed hide could switch off
        // _anchor partway through the new play.
        if (_showRoutine != null) StopCoroutine(_showRoutine);
        _showRoutine = StartCoroutine(_ShowRoadEff());
    }

    IEnumerator _ShowRoadEff()
    {
        _light.Play("lb_allgold_road");
        // Waits for exactly the clip's length, then hides the anchor, which makes isPlaying false.
        yield return new WaitForSeconds(_light["lb_allgold_road"].length);
        _anchor.gameObject.SetActive(false);
    }
}

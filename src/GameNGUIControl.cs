/*
 * Exposes a global instance that fronts two overlays, a minimon skill effect and a skill
 * description balloon, both hidden at start. Each Show call activates its overlay and hands it a
 * completion callback. That callback deactivates the overlay again and then invokes next, so the
 * overlay is visible only while its sequence runs.
 */
using UnityEngine;
using System;

public class GameNGUIControl : MonoBehaviour {

    public static GameNGUIControl instance
    {
        get; 
        private set;
    }

    void Awake()
    {
        // Set in Awake, so the last instance to wake becomes the global one.
        instance = this;
    }

    [SerializeField]
    MinimonSkillEffect _minimonSkillEffect;
    [SerializeField]
    MinimonSkillBalloon _minimonSkilBalloon;

    void Start()
    {
        _minimonSkillEffect.gameObject.SetActive(false);
        _minimonSkilBalloon.gameObject.SetActive(false);

        // With no MapInfoTool instance this panel is pulled back to its parent's origin.
        if(MapInfoTool.instance == null)
        {
            transform.localPosition = Vector3.zero;
        }
    }

    public void Initialize()
    {
        _minimonSkillEffect.gameObject.SetActive(false);
        _minimonSkilBalloon.gameObject.SetActive(false);
    }

    public void ShowMinimonSkillEffect(int minimonId, Action next)
    {
        Logger.Log("ShowMinimonSkillEffect : " + minimonId);
        _minimonSkillEffect.gameObject.SetActive(true);

        _minimonSkillEffect.ShowMinimonSkillEffect(minimonId, delegate() 
        {
            _minimonSkillEffect.gameObject.SetActive(false);
            if(next != null)
                next();
        });
    }

    public void ShowSkillDesc(int minimonId, Action next)
    {
        _minimonSkilBalloon.gameObject.SetActive(true);
        _minimonSkilBalloon.ShowSkillDesc(minimonId, delegate()
        {
            _minimonSkilBalloon.gameObject.SetActive(false);
            if(next != null)
                next();

        });
    }


    public void HideSkillDesc()
    {
        if (_minimonSkilBalloon.gameObject.activeSelf)
        {
            // Goes through the balloon's own button handler, the same path as a press.
            _minimonSkilBalloon.OnButtonClicked();
        }
    }

    public void OnDestroy()
    {
        _minimonSkillEffect = null;
        _minimonSkilBalloon = null;
    }
}

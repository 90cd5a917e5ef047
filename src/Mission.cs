/*
 * Defines the shared base for stage missions, which the Scoreboard adds as a component according
 * to mission type. Subclasses override Read and Write to load and save their objectives, Achieve
 * to count progress, IsAchieved to test completion, and the UI hooks to draw the mission panel;
 * the base versions do nothing or report no progress. At construction each mission caches the
 * singleton game UI and scoreboard, which subclasses use for drawing and for awarding points.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public abstract class Mission : MonoBehaviour
{
    /// <summary>
    /// Values are stored as Lpp.SecInt and converted on each access. A new objective starts
    /// with category -1 so it matches no category until one is assigned.
    /// </summary>
    [System.Serializable]
    public class Objective
    {
        public Objective()
        {
            _category = new Lpp.SecInt( -1 );
            _count = new Lpp.SecInt( 0 );

            _initCount = new Lpp.SecInt( 0 );
        }

        public int category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = (Lpp.SecInt) value;
            }
        }

        public int count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = (Lpp.SecInt)value;
            }
        }

        public int initCount
        {
            get
            {
                return _initCount;
            }

            set
            {
                _initCount = (Lpp.SecInt) value;
            }
        }

        /// <summary>
        /// Mission.OnDestroy calls this for every objective before it clears the list.
        /// </summary>
        public void Destroy()
        {
            _category = null;
            _count = null;
            _initCount = null;
        }

        private Lpp.SecInt _category = null;
        private Lpp.SecInt _count = null;
        private Lpp.SecInt _initCount = null;
    }
    
    public const float exposeDuration = 1.5f;

    public List<Objective> objectives
    {
        get
        { 
            return _objectives;
        }
    }
    
    /// <summary>
    /// Releases each objective's values and empties the list, then drops the cached UI and
    /// scoreboard references. Overrides need to call base to keep this cleanup.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (_objectives != null)
        {
            foreach (var objective in _objectives)
            {
                objective.Destroy();
            }
            _objectives.Clear();
        }

        _gameUI = null;
        _scoreboard = null;
    }

    [SerializeField]
    protected List<Objective> _objectives;
    protected GameUIControl _gameUI = null;
    protected Scoreboard _scoreboard = null;

    /// <summary>
    /// This runs when Scoreboard.AddMission creates the component, so GameUIControl and Scoreboard
    /// instances must already exist. If the UI is missing, the constructor returns before caching
    /// the scoreboard, which leaves both fields null.
    /// </summary>
    public Mission()
    {
        if (GameUIControl.instance == null)
        {
            Logger.LogError("GameUIControl is null.");
            return;
        }
        _gameUI = GameUIControl.instance;

        if (Scoreboard.instance == null)
        {
            Logger.LogError("Scoreboard is null.");
            return;
        }
        _scoreboard = Scoreboard.instance;
    }

    public virtual bool Achieve(int category, int count)
    {
        return false;
    }

    public virtual float GetAchivedRatio(int category)
    {
        return 0.0f;
    }

    /// <summary>
    /// Returns the remaining count of the first objective with this category. It returns -1 when
    /// there is no objective list or no match, which keeps that case apart from a count of zero.
    /// </summary>
    public int GetMissionInfo(int category)
    {
        if (_objectives == null)
        {
            Logger.Log("This Mission does not have objectives. : " + Scoreboard.instance.missionType);
            return -1;
        }
        foreach (var kv in _objectives)
        {
            if (kv.category == category)
            {
                return kv.count;
            }
        }

        return -1;
    }

    void Start()
    {
		
	}
    
	public virtual bool IsAchieved(StageControl control)
	{
		return false;
	}

    public virtual void Read(System.Collections.ICollection collection)
    {
    }
    public virtual object Write()
    {
        return null;
    }

    #region Mission Virtual Implementation

    public virtual void UpdateUI(){}
    /// <summary>
    /// The Scoreboard.score setter calls this on every change, and it passes the new total on to
    /// the game UI.
    /// </summary>
    public virtual void UpdateScore( int curScore )
    {
		_gameUI.SetScore( curScore );
    }

    public virtual void ShowMissionInfo(Action next){}
	public virtual void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg){}
    public void NotifyMission(int mapIndex)
    {
    }
    
    public void Hide()
    {
    }

    public virtual void SetUI()
    {
        
    }

    #endregion
}

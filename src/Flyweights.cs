/*
 * Pools instances of prefab templates, keyed by each template's position in the list, called its
 * sort. Start runs _Prepare as a coroutine, which creates an idle list for each template and fills
 * it one instance per frame. Acquire moves an instance from idle to busy and creates one when idle
 * is empty. Release finds the template by the object's name and either moves the object back to
 * idle or destroys it when idle is over capacity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Flyweights : MonoBehaviour
{
	[Serializable] public class Template
	{
		public GameObject prefab;
		public int initialSize = INITIAL_SIZE;
		public int capacity = DEFAULT_CAPA;
	}

	private const int INITIAL_SIZE = 3;
	private const int DEFAULT_CAPA = 7;

	public int _ctorPerFrame = 1;

	bool _started;

	public bool started { get { return _started; } }
	
	/// <summary>
	/// Starts as an empty action so _Prepare can call it without a null check; setting completed
	/// replaces it.
	/// </summary>
	private System.Action _completed = () => {};

	public System.Action completed	{ set { _completed = value; } }

	[UnityEngine.SerializeField] private List< Template > _templates;

	public List< Template > Templates{ get{ return _templates; } }

	SortedList< int, List<Fly> > _idleEffects = new SortedList< int, List<Fly> >();

	SortedList< int, List<Fly> > _busyEffects = new SortedList< int, List<Fly> >();

	void OnDestroy()
	{
		foreach (var t in _templates)
		{
			t.prefab = null;
		}
		
		foreach (var key in _idleEffects.Keys)
		{
			foreach (var escape in _idleEffects[key])
			{
				escape.Destroy();
			}
			_idleEffects[key].Clear();
		}
		
		foreach (var key in _busyEffects.Keys)
		{
			foreach (var escape in _busyEffects[key])
			{
				escape.Destroy();
			}
			_busyEffects[key].Clear();
		}
		
		_templates.Clear();
		_idleEffects.Clear();
		_busyEffects.Clear();
	}

	/// <summary>
	/// Counts sorts that have a busy list, not busy instances, so a list that emptied through
	/// single releases still counts.
	/// </summary>
	public bool HasBusy()
	{
		return _busyEffects != null ? _busyEffects.Count > 0 : false;
	}
	
	public Fly Acquire( int sort )
	{
		List< Fly > idles;
		// Fails, logs, and returns an empty Fly for a sort that _Prepare has not reached yet or
		// that lies past the template list.
		if( _idleEffects.TryGetValue( sort, out idles ) )
		{
			Fly fly;
			if( idles.Count == 0 )
			{
				fly = new Fly();
				
				fly.go = Instantiate( _templates[ sort ].prefab ) as GameObject;
				// The name is set to the prefab's name because Release finds the template by
				// comparing names.
				fly.go.name = _templates[ sort ].prefab.name;
				fly.go.transform.parent = this.transform;
				
			}
			else
			{
				fly = idles[ 0 ];
				idles.RemoveAt( 0 );
			}
			
			_AddToBusyList( sort, fly );
			
			fly.go.SetActive( true );
			
			return fly;
		}
		
		Logger.LogError( "sort does not exist. : " + sort + ", count : " + _idleEffects.Count );
		return new Fly();
	}
	
	private void _AddToBusyList( int sort, Fly fly )
	{
		List< Fly > busylist;
		if( _busyEffects.TryGetValue( sort, out busylist ) )	// 이미 전에 같은 keyword의 리스트가 있음.
		{
			if( busylist == null )
			{
				busylist = new List< Fly >();
				
				_busyEffects[ sort ] = busylist;
			}
			
			busylist.Add( fly );
		}
		else if( _templates[ sort ].capacity > 0 )
		{
			// Reached when this sort has no busy list yet. Only a template with positive capacity
			// gets one; otherwise the instance is handed out without being recorded as busy.
			busylist = new List< Fly >();
			busylist.Add( fly );
			
			_busyEffects.Add( sort, busylist );
		}
	}
	
	public void ReleaseAll()
	{
		while (_busyEffects.Count > 0)
		{
			var key = _busyEffects.Keys[0];
			List< Fly > busies;
			_busyEffects.TryGetValue( key, out busies );
			
			while( busies != null && busies.Count > 0 )
			{
				// A successful Release takes the item out of this list. On failure the item is
				// dropped here so the loop moves on.
				var isRelease = Release( busies[0].go );
				if( !isRelease )
				{
					busies.RemoveAt(0);
				}
			}
			
			_busyEffects.Remove( key );
		}
		
	}
	
	public bool Release( Component co )
	{
		if( co == null )
			return false;
		
		return Release( co.gameObject );
	}
	
	/// <summary>
	/// Checks templates in order, so the first template whose prefab name equals the object's name
	/// wins. A name that matches none returns false.
	/// </summary>
	public bool Release( GameObject go )
	{
		var gn = go.name;
		for( int cnt = 0; cnt < _templates.Count; ++cnt )
		{
			if( _templates[ cnt ].prefab == null ||
				_templates[ cnt ].prefab.name != gn )
				continue;
			
			return _TransitIdleState( cnt, new Fly( go ) );
		}
		
		return false;
	}
	
	private bool _TransitIdleState( int sort, Fly fly )
	{
		List< Fly > busylist;
		if( !_busyEffects.TryGetValue( sort, out busylist ) )
		{
			Logger.LogError( "unable to find in busy effects : " + sort );
			return false;
		}
		if( busylist == null )
		{
			Logger.LogError( "busyobjects == null" );
			busylist = new List< Fly >();
			_busyEffects[ sort ] = busylist;
		}
		
		bool found = false;
		for( int cnt = 0; cnt < busylist.Count; ++cnt )
		{
			var e = busylist[ cnt ];
			if( e.go && e.go.Equals( fly.go ) )
			{
				busylist.RemoveAt( cnt );
				found = true;
				break;
			}
		}
		// A destroyed object (Unity-null) that is missing from the busy list is not rejected here
		// and falls through to the idle step.
		if( !found && fly.go )
		{
			Logger.Log( "unable to find in busy objects : " + fly.go.name );
			return false;
		}

		List< Fly > idles;
		if( !_idleEffects.TryGetValue( sort, out idles ) )
		{
			Logger.LogError( "unable to find in idle effects : " + sort );
			return false;
		}
		// Idle can grow one past capacity: with capacity 7, a release at 7 idles keeps the object
		// (8 idles), and the next release at 8 destroys it.
		if( idles.Count > _templates[ sort ].capacity )
		{
			Destroy ( fly.go );
		}
		else
		{
			fly.go.transform.parent = this.transform;
			fly.go.SetActive( false );
			idles.Add ( fly );
		}
		return true;
	}
	
	// Use this for initialization
	public void Prepare ()
	{
		StartCoroutine( _Prepare () );
	}

	public virtual void Start () {
		Prepare ();
	}

	IEnumerator _Prepare()
	{
		int sort = 0;
		foreach (var tmp in _templates)
		{
			var idles = new List<Fly> ();
			// Every template gets an idle list, even one without a prefab, so sort numbers stay
			// aligned with template positions.
			_idleEffects.Add (sort, idles);
			++sort;
			if (tmp.prefab == null)
				continue;

			for (int cnt = 0; cnt < tmp.initialSize; ++cnt)
			{
				var go = Instantiate (tmp.prefab) as GameObject;
				go.name = tmp.prefab.name;
				go.transform.parent = this.transform;
				idles.Add ( new Fly (go) );
				// Waiting one frame after each instance spreads the creation cost over frames.
				yield return null;
			}
		}

		_completed (); _started = true;
	}
	
	public int CountOf (int sort)
	{
		List<Fly> idles;
		if( _idleEffects.TryGetValue( sort, out idles ) )
		{
			return idles.Count;
		}
		
		return 0;
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A thief hidden under thief walls: it spans its cell and, by size, the cells around it, and is found when all their walls are broken.
/// </summary>
public class Thief : MonoBehaviour
{
	public ThiefCategory _category = ThiefCategory.None;
	/// <summary>
	/// The other cells the thief spans. Each holds a piece of it (a Thief owned by this one).
	/// </summary>
	public List<BaseHold> _list = new List<BaseHold>();

	private Thief _owner;
	private int _completed;
	private System.Action _found;

	private Fly.Indexer part { get { return (Fly.Indexer)( (int)Fly.Indexer.ThiefA + (int)_category ); } }

	public void SetThief( BaseHold basehold, ThiefCategory category, int index, System.Action found ) {
		_category = category;
		_found = found;
		_owner = null;
		_completed = 0;

		_list.Clear();
		switch( category ) {
		case ThiefCategory.ThiefA :
		case ThiefCategory.ThiefD :
			_list.AddRange( basehold.CollectNeighborsForThief() );
			break;

		case ThiefCategory.ThiefB :
		case ThiefCategory.ThiefE :
			foreach( BaseHold n in basehold.CollectNeighbors() ) {
				if( n != null ) {
					_list.Add( n );
				}
			}
			break;
		}
		_list.Remove( basehold );

		foreach( BaseHold b in _list ) {
			Thief piece = b.GetObject<Thief>( part );
			if( piece ) {
				piece.transform.parent = b._platform;
				piece.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
				piece._category = category;
				piece._list.Clear();
				piece._owner = this;
			}
		}
	}

	/// <summary>
	/// The wall over this piece is gone. The thief is found when that has happened on all its cells.
	/// </summary>
	public void Complete() {
		Thief owner = _owner ? _owner : this;
		owner._completed++;

		if( owner._completed > owner._list.Count && owner._found != null ) {
			System.Action found = owner._found;
			owner._found = null;
			found();
		}
	}

	public void RemoveAll() {
		foreach( BaseHold b in _list ) {
			if( b ) {
				b.RemoveObject( part );
			}
		}
		_list.Clear();
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the board objects: the stage they play on, and the pooled objects each keeps by Fly.Indexer.
/// </summary>
public class StageObject : MonoBehaviour
{
	public static Stage _stage { get; private set; }

	public static Flyweights flyweights { get { return _stage.flyweights; } }

	public static void NewStage( Stage stage ) {
		_stage = stage;
	}

	Dictionary<Fly.Indexer, Fly> _objects = new Dictionary<Fly.Indexer, Fly>();

	public bool ContainObject( Fly.Indexer index ) {
		Fly fly;
		return _objects.TryGetValue( index, out fly ) && fly.go != null;
	}

	/// <summary>
	/// The object kept under index, taken from the pool the first time it is asked for.
	/// </summary>
	public GameObject GetObject( Fly.Indexer index ) {
		Fly fly;
		if( !_objects.TryGetValue( index, out fly ) || fly.go == null ) {
			fly = flyweights.Acquire( (int)index );
			if( fly.go == null ) {
				return null;
			}
			_objects[ index ] = fly;
		}

		return fly.go;
	}

	public T GetObject<T>( Fly.Indexer index ) where T : Component {
		GameObject go = GetObject( index );
		return go != null ? go.GetComponent<T>() : null;
	}

	public void RemoveObject( Fly.Indexer index ) {
		Fly fly;
		if( _objects.TryGetValue( index, out fly ) ) {
			_objects.Remove( index );
			if( fly.go != null ) {
				flyweights.Release( fly.go );
			}
		}
	}

	public void RemoveAllObject() {
		foreach( Fly fly in _objects.Values ) {
			if( fly.go != null ) {
				flyweights.Release( fly.go );
			}
		}
		_objects.Clear();
	}

	public virtual void OnDestroy() {
		_objects.Clear();
	}
}

/*
 * Starts and stops a combined particle effect, skipping either of its two parts if it is not
 * assigned.
 */
using UnityEngine;

public class HyperXCombiEff : MonoBehaviour
{
	public ParticleSystem _flower;
	public ParticleEmitter _spark;

	private void OnDestroy ()
	{
		_flower = null;
		_spark = null;
	}

	public void LoadParticle ()
	{
		if (_flower) {
			_flower.Play ();
		}
		if (_spark) {
			_spark.emit = true;
		}
	}

	public void UnLoadParticle ()
	{
		if (_flower) {
			_flower.Stop ();
		}
		if (_spark) {
			_spark.emit = false;
			// Turning emission off leaves existing particles alive, so they are also cleared at
			// once.
			_spark.ClearParticles ();
		}
	}
}

/*
 * Turns on emission for both particle emitters of a burst effect when LoadParticle is called.
 */
using UnityEngine;

public class BurstNormal : MonoBehaviour
{
	public ParticleEmitter	_circle;
	public ParticleEmitter	_effstar;

	private void OnDestroy ()
	{
		_circle = null;
		_effstar = null;
	}

	public void LoadParticle ()
	{
		_circle.emit = true;
		_effstar.emit = true;
	}
}

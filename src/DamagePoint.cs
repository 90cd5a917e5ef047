/*
 * Stores a damage amount and optional callbacks so other code can trigger a single or multi-hit
 * bang, or a highlight, on this object. Each trigger passes the stored value to its callback and
 * does nothing when none is set. SetDamage replaces both bang callbacks together.
 */
using System;
using UnityEngine;

public class DamagePoint : MonoBehaviour 
{
	protected int _damage = 1;
	private Action<int> _singleBang = null;
	private Action<int> _multiBang = null;
	private Action<bool> _highlight = null;

	public virtual void OnDestroy() {
		_singleBang = null; _multiBang = null; _highlight = null;
	}

	public virtual void SetDamage(int damage, Action<int> singleBang = null, Action<int> multiBang = null)
	{
		_damage = damage; _singleBang = singleBang; _multiBang = multiBang;
	}

	public virtual void SetHighlight(Action<bool> hightlight)
	{
		_highlight = hightlight;
	}

	public virtual void SingleBang()
	{
		if (_singleBang != null) _singleBang(_damage);
	}

	public virtual void MultiBang()
	{
		if (_multiBang != null) _multiBang(_damage);
	}

	public virtual void Highlight(bool bShow)
	{
		if (_highlight != null) _highlight(bShow);
	}

}

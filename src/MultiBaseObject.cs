/*
 * Body that spans several board cells, listed as directions from its own hold in damagePoints.
 * Init resolves those directions to neighbouring map holds and equips this body as their damage
 * point, so hits on any of those cells reach it. A progress bar shows GetAchivedRatio, and the
 * body counts as cleared once progress reads 0. Damage is gathered in two ways between resets:
 * single hits keep only the largest value, and multi hits are added together.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiBaseObject : MainBody
{
	[SerializeField] protected EZUIProgressBar progressBar;
	[SerializeField] protected LPDirection[] damagePoints;
	protected bool _damaged = false;
	protected int _maxDamage = 0;
	protected int _accumulatedDamage = 0;

	public virtual float progress {
		get {
			return progressBar.Value;
		}
		set {
			progressBar.Value = value;
		}
	}

	public override void OnDestroy ()
	{
		// Own references are cleared before the base, which unregisters the sine callback.
		progressBar = null;
		damagePoints = null;

		base.OnDestroy ();
	}

	public override void Init (Stage s, BaseHold b, bool isBisym)
	{
		base.Init (s, b, isBisym);

		UpdateProgressBar ();

		SetDamagePoint ();
	}

	public void SetDamagePoint ()
	{
		if (damagePoints != null) {
			List<BaseHold> basehold = GetAllBases ();

			foreach (var item in basehold) {
				// Only map cells are given this body as their damage point.
				if ((item != null) && (item.isMap)) {
					item.EquipDamagePoint (this);
				}
			}

			basehold.Clear ();
		}
	}

	/// <summary>
	/// Throws if damagePoints is null; SetDamagePoint checks for null before calling it.
	/// </summary>
	public virtual List<BaseHold> GetAllBases ()
	{
		List<BaseHold> basehold = new List<BaseHold> ();
		foreach (var item in damagePoints) {

			BaseHold hold = null;

			// A mirrored body swaps east and west in each diagonal, so NorthEast resolves to the
			// NorthWest neighbour; other directions are used as listed.
			if (isBisymmetry) {
				switch (item) {
				case LPDirection.NorthEast:
					hold = _basehold.GetDirection (LPDirection.NorthWest);
					break;
				case LPDirection.NorthWest:
					hold = _basehold.GetDirection (LPDirection.NorthEast);
					break;
				case LPDirection.SouthEast:
					hold = _basehold.GetDirection (LPDirection.SouthWest);
					break;
				case LPDirection.SouthWest:
					hold = _basehold.GetDirection (LPDirection.SouthEast);
					break;
				default:
					hold = _basehold.GetDirection (item);
					break;

				}
			} else {
				hold = _basehold.GetDirection (item);
			}

			// Missing neighbours and non-map holds are left out, so the list may be shorter than
			// damagePoints.
			if ((hold != null) && (hold.isMap)) {
				basehold.Add (hold);
			}
		}   

		return basehold;
	}

	public virtual float GetAchivedRatio ()
	{
		return 0;
	}

	/// <summary>
	/// Returns the value just written; with the default ratio of 0, progress becomes 0 and
	/// CheckClear reports cleared.
	/// </summary>
	public virtual float UpdateProgressBar ()
	{
		return progress = GetAchivedRatio ();
	}

	/// <summary>
	/// Clears all damage gathered since the last call.
	/// </summary>
	public virtual void TakeDamage ()
	{
		_damaged = false;
		_accumulatedDamage = 0;
		_maxDamage = 0;
	}

	public virtual void TakeSingleDamage (int damage)
	{
		Logger.Log ("TakeSingleDamage = " + damage);
		_damaged = true;
		// Only the largest single hit counts: hits of 1 then 3 leave _maxDamage at 3.
		_maxDamage = Mathf.Max (_maxDamage, damage);
	}

	public virtual void TakeMultiDamage (int damage)
	{
		_damaged = true;
		// Multi hits add up: hits of 1 then 3 leave _accumulatedDamage at 4.
		_accumulatedDamage += damage;
	}

	public virtual void AnimClear ()
	{
	}

	public override bool CheckClear ()
	{

		if (progress == 0) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Highlighting is passed on to the hold this body sits on, when there is one.
	/// </summary>
	public override void Highlight (bool bShow)
	{
		if (basehold) {
			basehold.highlighted = bShow;
		}
	}
}

/*
 * Skill event: if the stage finds hint jewels, it replaces the stage's hint effects with one per
 * jewel, then removes itself.
 */
using UnityEngine;

namespace Skills
{
	public class Hint : Stage.IEvent
	{
		private int _count;

		public Hint(int count)
		{
			_count = count;
		}

		public void Process(Stage s)
		{
			var hints = new System.Collections.Generic.List<Jewel>();

			if (s.FindHint(out hints))
			{
				s.hints.Clear();

				foreach (var h in hints)
					s.hints.Add(h.basehold.ShowHintEffect());
			}

			s.Remove(this);
		}
	}
}

/*
 * Event types the stage processes, plus the Judge that finds matches. Most events finish by
 * calling s.Remove(this); CheckClear returns early and stays while the board is busy, and
 * ResultNotification leaves only from its UI callback. RefreshBlock rearranges refreshable jewels
 * around a candidate line from Judge.QueryForBaseHoldSequence. ResultNotification chains into
 * GameOver, LaunchClear or CheckClear. Judge.Query fills the bang set and sequence list, which
 * Apply turns into hyper jewels and bangs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Linq;

public partial class Stage : MonoBehaviour
{
	public interface IEvent
	{
		void Process(Stage s);
	}
	
	public interface IInput
	{
		void Process(Stage s);
	}
	
	public interface IPassive
	{
		void Process(Stage s);
	}
	
	/// <summary>
	/// Rearranges jewels when a refresh is needed. Process calls Analysis first, because every
	/// later step reads the lists it fills.
	/// </summary>
	private class RefreshBlock : IEvent
	{
		private Stage _stage;
		/// <summary>
		/// Holds whose jewels may be moved by the refresh.
		/// </summary>
		private List<BaseHold> _list = new List<BaseHold>();
		/// <summary>
		/// Number of refreshable jewels per category; a category needs enough of these to complete
		/// a line of three.
		/// </summary>
		private Dictionary<Category, int> _changeableDict = new Dictionary<Category, int>();
		private List<Jewel> _rainbow = new List<Jewel>();
		private List<Jewel> _hyper = new List<Jewel>();
		private Action _succeeded;
		private Action _failed;

		public RefreshBlock()
		{
			_list.Clear();
		}
		
		public RefreshBlock(Action succeeded, Action failed)
		{
			_succeeded = succeeded;
			_failed = failed;
		}

		/// <summary>
		/// Scans every hold with a matchable jewel and no fixture. Refreshable ones go into _list
		/// and are counted by category. Rainbow (I) and other hyper jewels are collected whether
		/// refreshable or not.
		/// </summary>
		private void Analysis(Stage s)
		{
			var w = s.baseholds;
			var stocks = new int[7];

			for(var iter1=0 ; iter1<w.Length ; ++iter1)
			{
				for(var iter2=0 ; iter2<w[iter1].Length ; ++iter2)
				{
					var bh = w[iter1][iter2];
					var j = bh.jewel;
					
					if(j != null && j.IsMatchable && bh.fixtureCategory == FixtureCategory.None)
					{
						if(j.isRefreshable)
						{
							_list.Add(bh);
							
							if(j.category != Category.None)
							{
								int num;
								if(_changeableDict.TryGetValue(j.category, out num))
									++_changeableDict[j.category];
								else
									_changeableDict[j.category] = 1;
							}
						}
						
						if(j.hyperCategory == HyperCategory.I)
							_rainbow.Add(j);
						else if(j.hyperCategory != HyperCategory.Normal)
							_hyper.Add(j);
					}
				}
			}
		}

		/// <summary>
		/// Chooses the category a three-hold line can be built in, or None. Unmovable holds outside
		/// _list fix outCategory and must all agree. Movable ones outside _list are tallied in
		/// dict, where dominant is the most frequent category (ties favour outCategory) and inNone
		/// is its count. Example: one unmovable Red hold and two refreshable holds give outCategory
		/// Red, inIdentity 1 and an empty dict, so Red is returned if at least 2 refreshable Red
		/// jewels exist.
		/// </summary>
		private Category GetAdjustableCategory(BaseHoldSequence sequence)
		{
			var dict = new Dictionary<Category,int>();
			var outCategory = Category.None;
			var dominant = Category.Yellow;
			var inIdentity = 0;
			var inNone = 0;
			var outNone = 0;

			foreach(BaseHold bh in sequence)
			{
				if(bh.HasJewel() == false)
					return Category.None;
			}		

			foreach(BaseHold bh in sequence)
			{
				if(_list.Contains(bh) == false)
				{
					var c = bh.jewel.category;
					
					if(bh.isMovable == false)
					{
						if(c == Category.None || (outCategory != Category.None && outCategory != c))
							return Category.None;
						
						outCategory = bh.jewel.category;
						++inIdentity;
					}
				}
			}
			
			foreach(BaseHold bh in sequence)
			{
				if(_list.Contains(bh) == false)
				{
					var c = bh.jewel.category;
					
					if(bh.isMovable == true)
					{
						if(c != Category.None)
						{
							if(dict.ContainsKey(c))
								++dict[c];
							else
								dict[c] = 1;
							
							if(dict[c] > inNone)
							{
								dominant = c;
								inNone = dict[c];
							}
							else if(dict[c] == inNone && outCategory != Category.None && outCategory == c)
							{
								dominant = c;
							}
						}
						else
						{
							++outNone;
						}
					}
				}
			}
			
			// True when a fixed category exists and differs from the most common movable one.
			var available = (outCategory != Category.None && outCategory != dominant);
			
			// violations
			if(dict.Count > 2 || inIdentity > 2 || outNone > 1 ||
			   (dict.Count > 1 && (available == true || outNone > 0)) ||
			   (dict.Count > 0 && available == true && (outNone > 0 || inNone > 1)))
			{
				dict.Clear();
				return Category.None;
			}
			
			if(inIdentity == 0)
			{
				// With no fixed hold, two movable holds sharing a category, or one categorised
				// plus one uncategorised, settle on dominant.
				if(inNone > 1 || (dict.Count == 1 && outNone == 1))
				{
					outCategory = dominant;
				}
				else if(dict.Count == 2)
				{
					// When two movable categories remain, take one whose stock plus its count
					// reaches 3; if both qualify, the one visited later wins.
					foreach(Category c in dict.Keys)
					{
						int stock;
						
						if(_changeableDict.TryGetValue(c, out stock))
						{
							if(stock+dict[c] >= 3)
							{
								outCategory = c;
								dominant = c;
								inNone = dict[c];
							}
						}
					}
					
					if(outCategory == Category.None)
					{
						dict.Clear();
						return Category.None;
					}
				}
			}
			
			dict.Clear();
			
			// The chosen category must have enough refreshable stock to fill the rest of the line.
			// Holds already of that category count toward the 3.
			if(outCategory != Category.None)
			{
				int stock;
				
				if(_changeableDict.TryGetValue(outCategory, out stock))
				{
					if(outCategory == dominant)
					{
						if(inIdentity+inNone+stock < 3)
							return Category.None;
					}
					else if(inIdentity+stock < 3)
					{
						return Category.None;
					}
				}
				else
				{
					return Category.None;
				}
			}
			else
			{
				// Nothing fixed the category, so pick at random among categories 0 to 6 with at
				// least three refreshable jewels.
				var list = new List<Category>();
				
				for(int i=0 ; i<7 ; ++i)
				{
					int stock;
					
					if(_changeableDict.TryGetValue((Category)i, out stock))
					{
						if(stock >= 3)
							list.Add((Category)i);
					}
				}
			
				if(list.Count > 0)
					outCategory = list[UnityEngine.Random.Range(0, list.Count)];
				else
					return Category.None;
			}
			
			return outCategory;
		}
		
		/// <summary>
		/// Replaces one hold of the line with an adjacent refreshable hold outside it, accepted
		/// only when neither the neighbour's jewel nor the moved-out hold would match in category
		/// and no wall separates them. The line is edited only just before returning, so its
		/// enumeration never resumes. Only the first movable non-refreshable hold of another
		/// category is tried, and it returns false if that hold fails.
		/// </summary>
		private bool MakeValidSequence(BaseHoldSequence sequence, Category category)
		{
			var temp = new BaseHoldSequence();
			
			foreach(BaseHold bh in sequence)
				temp.AddLast(bh);

			foreach(BaseHold bh in sequence)
			{
				if(_list.Contains(bh) == false && bh.isMovable == true && bh.category != category)
				{
					temp.Remove(bh);
					var nbr = bh.CollectNeighbors();
					
					foreach(var nbr2 in nbr)
					{
						if(nbr2 != null && _list.Contains(nbr2) == true && sequence.Contains(nbr2) == false &&
						   _stage.HasMatch(nbr2.jewel, temp, category) == false &&
						   _stage.HasMatch(bh, temp, _list, category) == false && bh.hasWall(nbr2) == false)
						{
							sequence.Remove(bh);
							sequence.AddLast(nbr2);
							temp.Clear();
							return true;
						}
					}
					
					temp.Clear();
					return false;
				}
			}
			
			// Otherwise each refreshable hold is tried in turn; a failed one is put back into temp
			// before the next is tested.
			foreach(BaseHold bh in sequence)
			{
				if(_list.Contains(bh))
				{
					temp.Remove(bh);
					var nbr = bh.CollectNeighbors();
					
					foreach(var nbr2 in nbr)
					{
						if(nbr2 != null && _list.Contains(nbr2) == true && sequence.Contains(nbr2) == false &&
						   _stage.HasMatch(nbr2.jewel, temp, category) == false &&
						   _stage.HasMatch(bh, temp, _list, category) == false && bh.hasWall(nbr2) == false)
						{
							sequence.Remove(bh);
							sequence.AddLast(nbr2);
							temp.Clear();
							return true;
						}
					}
					
					temp.AddLast(bh);
				}
			}
			
			temp.Clear();
			return false;
		}
		
		/// <summary>
		/// Moves jewels of the target category from refreshable holds outside the line into
		/// refreshable holds on the line that lack it.
		/// </summary>
		private void SwapBlock(BaseHoldSequence sequence, Category category)
		{
			foreach(BaseHold bh in sequence)
			{
				if(_list.Contains(bh) == true && bh.jewel.category != category)
				{
					foreach(BaseHold bh2 in _list)
					{
						if(sequence.Contains(bh2) == false && bh2.jewel.category == category)
						{
							bh.jewel.Exchange(bh2.jewel);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Exchanges each refreshable jewel outside the line with the first other one where neither
		/// swap makes a match. With a null line, every refreshable hold takes part.
		/// </summary>
		private void RandomCategory(Stage s, BaseHoldSequence sequence)
		{
			if(sequence != null)
			{
				for(var i=0 ; i<_list.Count ; ++i)
				{
					if(sequence.Contains(_list[i]) == true)
						continue;
					
					var jw1 = _list[i].jewel;
					
					for(var j=0 ; j<_list.Count ; ++j)
					{
						if(i == j || sequence.Contains(_list[j]) == true)
							continue;
						
						var jw2 = _list[j].jewel;
						
						if(s.HasMatch(jw1, jw2.category) == false && s.HasMatch(jw2, jw1.category) == false)
						{
							jw1.Exchange(jw2);
							break;
						}
					}
				}
			}
			else
			{
				for(var i=0 ; i<_list.Count ; ++i)
				{
					var jw1 = _list[i].jewel;
					
					for(var j=0 ; j<_list.Count ; ++j)
					{
						if(i == j)
							continue;
						
						var jw2 = _list[j].jewel;
						
						if(s.HasMatch(jw1, jw2.category) == false && s.HasMatch(jw2, jw1.category) == false)
						{
							jw1.Exchange(jw2);
							break;
						}
					}
				}
			}		
		}

		/// <summary>
		/// With two or more hyper jewels, exchanges an idle refreshable neighbour of one of them
		/// with another hyper jewel that will not match there. With a rainbow, returns true if it
		/// already has an idle refreshable neighbour. Otherwise it moves the rainbow into an idle
		/// refreshable hold that neighbours another refreshable hold.
		/// </summary>
		private bool MakeHyperCombination(Stage s)
		{
			if(_hyper.Count > 1)
			{
				for(var i=0 ; i<_hyper.Count ; ++i)
				{
					var nbr = _hyper[i].basehold.CollectNeighbors();
					
					foreach(var nbr2 in nbr)
					{
						if(nbr2 != null && _list.Contains(nbr2) == true && nbr2.baseState == BaseHoldState.None)
						{
							for(var j=0 ; j<_hyper.Count ; ++j)
							{
								if(i == j)
									continue;
								
								if(s.HasMatch(nbr2.jewel, _hyper[j].category) == false)
								{
									nbr2.jewel.Exchange(_hyper[j]);
									return true;
								}
							}
						}
					}
				}
			}

			if(_rainbow.Count > 0)
			{
				var nbr = _rainbow[0].basehold.CollectNeighbors();
				
				foreach(var nbr2 in nbr)
				{
					if(nbr2 != null && _list.Contains(nbr2) == true && nbr2.baseState == BaseHoldState.None)
					{
						return true;
					}
				}
				
				foreach(var bh in _list)
				{
					var nbr2 = bh.CollectNeighbors();
					
					foreach(var nbr3 in nbr2)
					{
						if(nbr3 != null && _list.Contains(nbr3) == true && nbr3.baseState == BaseHoldState.None)
						{
							nbr3.jewel.Exchange(_rainbow[0]);
							return true;
						}
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Disables input and tries random candidate lines until one yields a category and a valid
		/// rearrangement. Lines that fail are dropped from the judge's list. On success the
		/// animation coroutine re-enables input and calls succeeded; on failure only failed is
		/// called.
		/// </summary>
		public void Process(Stage s)
		{
			_stage = s;
			
			Logger.Log("refresh Block!!");
			s.inputEnabled = false;
			Analysis(s);
			var found = false;
			BaseHoldSequence sequence = null;
			Category category = Category.None;
			
			if(s.judge.QueryForBaseHoldSequence() == true)
			{
				while(s.judge.setOfBaseHoldSequences.Count > 0)
				{
					var index = UnityEngine.Random.Range(0, s.judge.setOfBaseHoldSequences.Count);
					sequence = s.judge.setOfBaseHoldSequences[index];
					category = GetAdjustableCategory(sequence);
					
					if(category == Category.None)
					{
						s.judge.setOfBaseHoldSequences.RemoveAt(index);
						continue;
					}
					
					found = MakeValidSequence(sequence, category);
					
					if(found == true)
					{
						SwapBlock(sequence, category);
						break;
					}

					s.judge.setOfBaseHoldSequences.Remove(sequence);
				}
			}
			
			// Runs whether or not a line was found; sequence is the last line tried, or null if
			// none existed.
			RandomCategory(s, sequence);
				
			if(found == true)
			{
				var s2 = "sequence = ";
				
				foreach(BaseHold bh in sequence)
				{
					s2 += bh.name + " : " + bh.category + ", ";
				}
				
				s2 += "category = " + category;				
				Logger.Log("refresh Block Success!! : "+s2);

				s.StartCoroutine(_refreshBlock());
			}
			else
			{
				Logger.Log("refresh Block Fail!!");
				
				if(_failed != null)
					_failed();
			}
			
			s.Remove(this);
		}
		
		/// <summary>
		/// Scales the refreshable jewels down, waits, resets each one's local position and scales
		/// it back up, waits again, then re-enables input and reports success. Jewels already
		/// banged are skipped.
		/// </summary>
		private IEnumerator _refreshBlock()
		{
			Speaker.instance.Play(SoundTags.IG_FX_REFRESH);
			
			for(var i=0 ; i<_list.Count ; ++i)
			{
				var bh = _list[i];
				
				if(bh == null || bh.jewel == null || bh.jewel.isAlreadyBang == true)
					continue;
				
				AnimateScale.Do(bh.jewel.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(1f,1f,1f), new Vector3(0f,0f,1f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticIn), 0.3f, 0f, null, anim => {});
			}
			
			yield return new WaitForSeconds(0.5f);
			
			for(var i=0 ; i<_list.Count ; ++i)
			{
				var bh = _list[i];
				
				if(bh == null || bh.jewel == null || bh.jewel.isAlreadyBang == true)
					continue;
				
				bh.jewel.transform.localPosition = new Vector3(0f,0f,0f);
				AnimateScale.Do(bh.jewel.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0f,0f,1f), new Vector3(1f,1f,1f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.3f, 0f, null, anim => {});
			}
			
			yield return new WaitForSeconds(0.5f);
			
			_stage.inputEnabled = true;
			
			if(_succeeded != null)
				_succeeded();
		}
	}
	
	/// <summary>
	/// Stays queued while jewels are still ready or breaking. After that it removes itself and
	/// settles what happens next.
	/// </summary>
	public class CheckClear : IEvent
	{
		public CheckClear()
		{
		}

		public void Process(Stage s)
		{		
			if(Jewel.readyCount != 0 || s.HasJewelsToBreak() == true)
			{
				Logger.Log("CheckClear : BUSY");
				return;
			}
			
			s.Remove(this);

			if(s.cleared)
			{
				s.ProcessStageClear();
			}
			else if(s.isFinished == false)
			{
				// With a bomb gone off or no turns left, the refresh runs first. The callback then
				// rechecks clear before choosing the purchase-continue notification: bomb and
				// turn, bomb only, or turn only.
				if(s._controls.isBombed == true || s._controls.turn == 0)
				{
					s.CheckRefresh(() => {
						
						if(s.cleared)
						{
							s.ProcessStageClear();
						}
						else if(s._controls.isBombed == true && s._controls.turn == 0)
						{
							LPCommon.instance.StartProcessStep(LPCommon.ProcessStepCategory.CONTINUE);
							s.RequestPurchaseContinue(Notification.Purchase_Continue_by_bomb_and_turn);
						}
						else if(s._controls.isBombed == true)
						{
							LPCommon.instance.StartProcessStep(LPCommon.ProcessStepCategory.CONTINUE);
							s.RequestPurchaseContinue(Notification.Purchase_Continue_by_bomb);
						}
						else if(s._controls.turn == 0)
						{
							LPCommon.instance.StartProcessStep(LPCommon.ProcessStepCategory.CONTINUE);
							s.RequestPurchaseContinue(Notification.Purchase_Continue_by_turn);
						}
					});
				}
				else
				{
					// The first check in a turn runs the honey, chain, refresh and bujang checks
					// in order before enabling the stage. Clearing _turnStart first keeps this
					// chain to once per turn.
					if(_turnStart == true && s.isRefreshed == false)
					{
						_turnStart = false;
						
						s.HoneyCheck(() => {
							s.ChainManCheck(() => {
								s.CheckRefresh(() => {
									s.CheckBujang(s.EnableStage);
								});
							});
						});		
					}
					else
					{
						s.CheckRefresh(s.EnableStage);
					}						
				}
			}
		}
	}

	/// <summary>
	/// Writes a failure description to the map tool when one exists. Process disables input and
	/// requests a failed result.
	/// </summary>
	public class GameOver : IEvent
	{
		public GameOver()
		{
			if(MapInfoTool.instance)
			{
				MapInfoTool.instance.SetDescLabel("Mission Fail", string.Empty);
				MapInfoTool.instance.WritePlayInfo();
			}
		}

		public void Process(Stage s)
		{
			LPCommon.instance.CountProcessStep(1);
			s.inputEnabled = false;
			
			s.Remove(this);
			
			StageControl.instance.RequestResult(false);
		}
	}

	/// <summary>
	/// Writes a success description with the remaining turns. Process disables input and requests a
	/// successful result.
	/// </summary>
	private class LaunchClear : IEvent
	{
		public LaunchClear()
		{
			if(MapInfoTool.instance)
			{
				var descText = "Remain Turn : " + Scoreboard.instance.clearTurn.ToString();
				MapInfoTool.instance.SetDescLabel("Mission Success", descText);
				MapInfoTool.instance.WritePlayInfo();
			}
		}

		public void Process(Stage s)
		{
			s.inputEnabled = false;
			s.Remove(this);
			
			StageControl.instance.RequestResult(true);
		}
	}
	
	/// <summary>
	/// _noti holds the notification on screen, so canNotify can turn down the same one again. The
	/// notification appears in the constructor, and Process does nothing.
	/// </summary>
	public class ResultNotification : IEvent
	{
		public static Notification _noti = Notification.None;
		
		public static bool canNotify(Notification n)
		{return _noti != n;}
				
		public ResultNotification(Stage s, Notification noti)
		{
			s.inputEnabled = false;
			_noti = noti;
			
			GameUIControl.instance.ShowNotification(noti, (result) =>
			{
				Logger.Log("ResultNotification result = " + result);
				s.Remove(this);
				_noti = Notification.None;
				
				// An accepted MissionClear shows PartyTime if the stage has remaining bonus,
				// otherwise it launches the clear with fireworks. MissionFail queues GameOver, and
				// PartyTime queues a fresh CheckClear.
				if(result)
				{
					switch(noti)
					{
						case Notification.MissionClear: if(s.HasRemain())
															s.AddFirst(new Stage.ResultNotification(s, Notification.PartyTime));
													else
													{	s.AddFirst(new LaunchClear());
														GameUIControl.instance.ReleaseFireWork();}
													break;
						case Notification.MissionFail: s.AddFirst(new Stage.GameOver());
													break;
						case Notification.PartyTime: s.AddFirst(new Stage.CheckClear());
													s.isPartyTime = true;
													break;
					}
				}
			});
		}
		
		public void Process(Stage s)
		{
		}
	}
	
	/// <summary>
	/// Disables input, leaves the queue and starts the coroutine that bangs remaining hyper jewels,
	/// passing remainTurn on.
	/// </summary>
	public class HyperBonus : IEvent
	{
		private Stage _stage;
		private bool _remainTurn;
		
		public HyperBonus(Stage s, bool remainTurn)
		{
			_stage = s;
			_remainTurn = remainTurn;
		}

		public void Process(Stage s)
		{
			s.inputEnabled = false;
			
			s.Remove(this);
			s.StartCoroutine(s._bangRemainHyper(_remainTurn));
		}
	}
	
	/// <summary>
	/// Disables input, leaves the queue and starts the coroutine that converts remaining turns.
	/// </summary>
	public class TurnBonus : IEvent
	{
		private Stage _stage;
		
		public TurnBonus(Stage s)
		{
			_stage = s;
		}
		
		public void Process(Stage s)
		{
			s.inputEnabled = false;
			
			s.Remove(this);
			s.StartCoroutine(s._bangRemainTurn());
		}
	}

	public partial class Judge
	{
		public List<Sequence> setOfSequences
		{get {return _setOfSequences;}}
		
		public List<BaseHoldSequence> setOfBaseHoldSequences
		{get {return _setOfBaseHoldSequences;}}

		public HashSet<Jewel> bangs
		{get {return _bangs;}}

		/// <summary>
		/// Runs one query whose jewel test ignores the available flag, then sets the normal test
		/// back.
		/// </summary>
		public bool SimulateQuery(out HashSet<Jewel> bangs)
		{
			acceptable = AvailablePass;
			var result = Query(out bangs);
			acceptable = AvailableTest;
			
			return result;
		}

		/// <summary>
		/// bangs is the judge's own set; the next query clears and refills it.
		/// </summary>
		public bool Query(out HashSet<Jewel> bangs)
		{
			_bangs.Clear();
			_setOfSequences.Clear();
			bangs = _bangs;
			
			CheckVertical();
			CheckDiagonal();
			
			return _bangs.Count > 0;
		}
		
		public bool Query()
		{
			_bangs.Clear();
			_setOfSequences.Clear();
			
			CheckVertical();
			CheckDiagonal();
			
			return _bangs.Count > 0;
		}
		
		/// <summary>
		/// Hyperizes each sequence's chosen jewel and removes it from the bang set so it survives.
		/// Every other matched jewel is then banged with trigger.
		/// </summary>
		public void Apply(Category trigger)
		{			
			Scoreboard.instance.Match();
			
			foreach(var sequence in setOfSequences)
			{
				var joint = sequence.MakeHyper();
				
				if(joint)
					bangs.Remove(joint);
				
				Scoreboard.instance.Record(sequence);
			}
			
			foreach(var bang in bangs)
			{
				bang.basehold.Bang(trigger, false, false);
			}
		}
		
		/// <summary>
		/// True when any matched jewel is a Hyper jewel whose hyperCategory has every Five bit set.
		/// </summary>
		bool CheckFiveBlock()
		{
			foreach(var b in bangs)
			{
				if(b.equipment == Equipment.Hyper && (b.hyperCategory & HyperCategory.Five) == HyperCategory.Five)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Scans diagonals SouthEast from column 0, rows 9 down to 0, then from row 9 at columns 2
		/// to 8. SouthWest scans run from column 8, then from row 9 at columns 0 to 6.
		/// </summary>
		void CheckDiagonal()
		{
			for(var x=9 ; x>=0 ; --x)
			{
				Accumulate(0, x, LPDirection.SouthEast);
			}
			
			for(var x=2 ; x<9 ; x+=2)
			{
				Accumulate(x, 9, LPDirection.SouthEast);
			}
			
			for(var x=9 ; x>=0 ; --x)
			{
				Accumulate(8, x, LPDirection.SouthWest);
			}
			
			for(var x=0 ; x<8 ; x+=2)
			{
				Accumulate(x, 9, LPDirection.SouthWest);
			}
		}
		
		void CheckVertical()
		{
			for(var x=0 ; x<stage.baseholds.Length ; ++x)
				Accumulate(x, 10, LPDirection.South);
		}
		
		bool AvailablePass(Jewel j)
		{
			return j != null && j.category != Category.None && j.category != Category.Random;
		}
		
		bool AvailableTest(Jewel j)
		{
			return j != null && j.available && j.category != Category.None && j.category != Category.Random;
		}
		
		/// <summary>
		/// Walks from (x, y) along dir. Unacceptable cells before a run are skipped. A cell that
		/// breaks a run is not advanced past, so it starts the next run; for example Red Red Red
		/// Blue saves three Reds, then Blue begins anew.
		/// </summary>
		void Accumulate(int x, int y, LPDirection dir)
		{
			Sequence sequence = null;
			var offset = new Jewel.Offset { x = x, y = y };

			while(offset.isValid)
			{
				if(sequence == null)
					sequence = new Sequence();
				
				if(sequence.Count == 0)
				{
					Jewel j = (Jewel)offset;
					
					if(acceptable(j))
						sequence.AddLast(j);

					offset = offset.GetDirection(dir);
				}
				else
				{
					var last = sequence.Last.Value;
					Jewel j = (Jewel)offset;
					
					if(j && acceptable(j) && last.category == j.category)
					{
						sequence.AddLast(j);
						offset = offset.GetDirection(dir);
						continue;
					}
					
					SaveSequence(ref sequence);
				}
			}
			
			// Saves the run that reached the board edge.
			if(sequence != null)
			SaveSequence(ref sequence);
		}
		
		/// <summary>
		/// Runs shorter than 3 are cleared and reused. An unmerged run of 5 or more becomes I. A
		/// jewel already in the bang set belongs to an earlier run, so this run is merged into that
		/// one at the shared jewel and is not listed separately.
		/// </summary>
		void SaveSequence(ref Sequence sequence)
		{
			if(sequence.Count < 3)
			{
				sequence.Clear();
				return;
			}
			
			Sequence otherSequence = null;
			
			if(sequence.merged == false && sequence.Count > 4)
				sequence.category = HyperCategory.I;
				
			foreach(var j in sequence)
			{
				if(_bangs.Add(j) == false)
				{
					otherSequence = _setOfSequences.Find(seq => {return seq.Contains(j);});
					
					if(otherSequence != null)
					{
						// Either run being long and unmerged, or this one already I, makes the
						// merged result I.
						if((otherSequence.merged == false && otherSequence.Count > 4) || sequence.category == HyperCategory.I)
							otherSequence.category = HyperCategory.I;
	
						otherSequence.Merge(j, sequence);
					}
				}
			}
			
			if(otherSequence == null)
			{
				_setOfSequences.Add(sequence);
			}
			
			sequence = null;
		}

		/// <summary>
		/// Collects lines of three consecutive matchable holds; ignoreJewel lets empty holds count.
		/// </summary>
		public bool QueryForBaseHoldSequence(bool ignoreJewel=false)
		{
			_setOfBaseHoldSequences.Clear();
			CheckBaseHoldSequence(ignoreJewel);
			return _setOfBaseHoldSequences.Count > 0;
		}

		void CheckBaseHoldSequence(bool ignoreJewel)
		{
			for(var x=0 ; x<9 ; ++x)
			{
				for(var y=0 ; y<MAX_BASE_HEIDHT ; ++y)
				{
					AccumulateBaseHold(x, y, LPDirection.SouthEast, ignoreJewel);
					AccumulateBaseHold(x, y, LPDirection.SouthWest, ignoreJewel);
					AccumulateBaseHold(x, y, LPDirection.South, ignoreJewel);
				}
			}
		}
		
		/// <summary>
		/// Keeps only the first three consecutive matchable holds at or after (x, y), skipping
		/// unmatchable holds before the first. A gap after that, or a fourth hold, saves and ends
		/// the walk.
		/// </summary>
		void AccumulateBaseHold(int x, int y, LPDirection dir, bool ignoreJewel)
		{
			BaseHoldSequence sequence = null;
			var bh = stage.GetBaseHold(x, y);
			
			while(bh && bh.isValid)
			{
				if(sequence == null)
					sequence = new BaseHoldSequence();
				
				if(sequence.Count == 0)
				{
					if(bh.jewel != null || ignoreJewel)
					{
						if(bh.isMatchable)
							sequence.AddLast(bh);
					}
					
					bh = bh.GetDirection(dir);
				}
				else
				{
					var last = sequence.Last.Value;
					
					if((bh.jewel != null || ignoreJewel) && bh.isMatchable && sequence.Count < 3)
					{
						sequence.AddLast(bh);
						bh = bh.GetDirection(dir);
						continue;
					}
					
					SaveBaseHoldSequence(ref sequence);
					break;
				}
			}
			
			if(sequence != null)
				SaveBaseHoldSequence(ref sequence);
		}
		
		/// <summary>
		/// Lines shorter than 3 are cleared and dropped.
		/// </summary>
		void SaveBaseHoldSequence(ref BaseHoldSequence sequence)
		{
			if(sequence.Count < 3)
			{
				sequence.Clear();
				return;
			}
			
			_setOfBaseHoldSequences.Add(sequence);
			
			sequence = null;
		}
	}

	public enum ItemTypeInGame
	{
		/// <summary>
		/// None is -1, so Refresh starts at 0.
		/// </summary>
		None = -1,
		Refresh,
		PlusTurn,
		Hammer,
		MagicWand,
		MagicSwap,
		BombTrigger
	}

	public enum TurnEndState
	{
		NONE = -1,
		CHECK_BUJANG,
		CHECK_END_ACTION,
		CHECK_CONVEYOR,
		CHECK_FREEZE_SNOWFLAKE,
		CHECK_MULTIPLY_SNOWFLAKE,
		CHECK_BOMB_ACTION,
		CHECK_MINIMON_SKILL,
		CHECK_MULTI_HYPER_BANG,
		CHECK_MOVE_GATPA,
		MAX
	}	
}

// Stand-in for the engine's yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal readonly string _name;
		internal bool _stopped, _done, _endOfFrame;
		internal object _waitFor;
		internal float _resumeAt;
		internal int _stepFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			_owner = owner;
			_routine = routine;
			_name = name;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction, IPolledYield
	{
		internal readonly string _scene;
		internal bool _isDone;
		internal bool _single;

		internal AsyncOperation(string scene) { _scene = scene; }

		public bool isDone { get { return _isDone; } }

		/// <summary>
		/// Unity reports values between 0 and 1 while a scene loads, but here progress stays 0
		/// until _isDone is set and then jumps to 1.
		/// </summary>
		public float progress { get { return _isDone ? 1f : 0f; } }
	}
}

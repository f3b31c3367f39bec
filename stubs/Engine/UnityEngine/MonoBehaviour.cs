// Stand-in for the Unity engine (UnityEngine): scripts, coroutines and invokes.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			// Unless the named method takes no arguments and returns an IEnumerator, nothing
			// starts and null is returned, without the error Unity logs.
			return Player.Start(this, Player.Method(GetType(), methodName, 0)?.Invoke(this, null) as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) { Player.routines.ForEach(c => c.done |= c.owner == this && c.name == methodName); }
		public void Invoke(string methodName, float time) { Player.invokes.Add((this, methodName, Time.time + time)); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object loaded;
		public Object asset { get { return loaded; } }
	}
}

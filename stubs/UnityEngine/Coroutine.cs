// Stand-in for UnityEngine.Coroutine and the yield instructions
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double waitUntil;
		internal int steppedFrame = -1;
		internal bool done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_Seconds;
		float m_WaitUntil = -1f;

		public WaitForSecondsRealtime(float time)
		{
			m_Seconds = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntil < 0f)
					m_WaitUntil = Time.realtimeSinceStartup + m_Seconds;
				bool wait = Time.realtimeSinceStartup < m_WaitUntil;
				if (!wait)
					m_WaitUntil = -1f;
				return wait;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always done with progress 1, as though each operation finished at once.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}
}

// Stand-in for UnityEngine.MonoBehaviour
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { value } : null);
			return StartCoroutine(routine, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.owner = this;
			coroutine.routine = routine;
			coroutine.methodName = methodName;
			coroutine.stack.Push(routine);
			Engine.coroutines.Add(coroutine);
			Engine.Step(coroutine);
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in Engine.coroutines.ToArray())
			{
				if (coroutine.owner == this && coroutine.routine == routine)
					Engine.Finish(coroutine);
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
				Engine.Finish(routine);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in Engine.coroutines.ToArray())
			{
				if (coroutine.owner == this && coroutine.methodName == methodName)
					Engine.Finish(coroutine);
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in Engine.coroutines.ToArray())
			{
				if (coroutine.owner == this)
					Engine.Finish(coroutine);
			}
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Invocation invocation = new Engine.Invocation();
			invocation.owner = this;
			invocation.methodName = methodName;
			invocation.time = Time.m_time + time;
			invocation.repeatRate = repeatRate;
			Engine.invocations.Add(invocation);
		}

		public void CancelInvoke()
		{
			Engine.invocations.RemoveAll(i => i.owner == this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invocations.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.invocations.Exists(i => i.owner == this && i.methodName == methodName);
		}
	}
}

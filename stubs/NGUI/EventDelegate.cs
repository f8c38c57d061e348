// Stand-in for NGUI's EventDelegate: a method of a target, called by name with its parameters.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public class Parameter
	{
		public object value;

		public Parameter (object val)
		{
			value = val;
		}
	}

	MonoBehaviour mTarget;
	string mMethodName;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		for (System.Type type = target.GetType(); type != null && mMethod == null; type = type.BaseType)
			mMethod = System.Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == methodName);
		if (mMethod != null)
			mParameters = new Parameter[mMethod.GetParameters().Length];
	}

	public Parameter[] parameters { get { return mParameters; } }

	public void Execute ()
	{
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return;
		}
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++)
			args[i] = mParameters[i].value;
		mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	public static void Execute (List<EventDelegate> list)
	{
		// A null list or entry throws here; NGUI skips both and also drops one-shot delegates
		// after running them.
		for (int i = 0; i < list.Count; i++)
			list[i].Execute();
	}
}

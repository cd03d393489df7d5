// Stand-in for NGUI's EventDelegate: a callback (delegate or target + method name found by reflection) with parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		/// <summary>
		/// This is only a stored literal value; NGUI's Parameter can also read its value from a
		/// named field or property of an object.
		/// </summary>
		public object value;
		[NonSerialized] public Type expectedType = typeof(void);
	}

	public bool oneShot;
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] MethodInfo mMethod;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCachedCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public bool isValid { get { return mCachedCallback != null || (mTarget != null && Resolve()); } }
	public Parameter[] parameters { get { Resolve(); return mParameters ?? (mParameters = new Parameter[0]); } }

	public void Set(MonoBehaviour target, string methodName)
	{
		mCachedCallback = null;
		mTarget = target;
		mMethodName = methodName;
		mMethod = null;
		mParameters = null;
		Resolve();
	}

	// Finds the named method on the target's class or its bases; one parameter slot per method parameter.
	bool Resolve()
	{
		if (mMethod != null) return true;
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(flags))
				if (m.Name == mMethodName && !m.IsGenericMethodDefinition) { mMethod = m; break; }
		if (mMethod == null) return false;
		ParameterInfo[] info = mMethod.GetParameters();
		if (mParameters == null || mParameters.Length != info.Length)
		{
			Parameter[] old = mParameters;
			mParameters = new Parameter[info.Length];
			for (int i = 0; i < info.Length; ++i) mParameters[i] = old != null && i < old.Length && old[i] != null ? old[i] : new Parameter();
		}
		for (int i = 0; i < info.Length; ++i) mParameters[i].expectedType = info[i].ParameterType;
		return true;
	}

	public bool Execute()
	{
		if (mCachedCallback != null) { mCachedCallback(); return true; }
		if (mTarget == null || !Resolve()) return false;
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; ++i)
		{
			object v = mParameters[i].value;
			Type et = mParameters[i].expectedType;
			if (v == null && et.IsValueType) v = Activator.CreateInstance(et);
			else if (v != null && !et.IsInstanceOfType(v) && v is IConvertible) v = Convert.ChangeType(v, et);
			args[i] = v;
		}
		try { mMethod.Invoke(mMethod.IsStatic ? null : mTarget, args); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback) return mCachedCallback != null && mCachedCallback.Equals(obj);
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCachedCallback != null) return mCachedCallback.Equals(d.mCachedCallback);
		return d.mCachedCallback == null && mTarget == d.mTarget && mMethodName == d.mMethodName;
	}

	public override int GetHashCode() { return mCachedCallback != null ? mCachedCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

	public override string ToString()
	{
		if (mCachedCallback != null) return mCachedCallback.Method.Name;
		return mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : "[delegate]";
	}

	// Runs every delegate of the list in order; one-shot ones are removed after running.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				// An exception from one delegate escapes here and the rest of the list is skipped;
				// NGUI's version catches it, logs it and goes on to the next delegate.
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list != null) foreach (EventDelegate d in list) if (d != null && d.isValid) return true;
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
		return false;
	}
}

// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts (messages, coroutines, Invoke).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_enableSent;
		internal bool m_started;

		// The first step runs at once; the rest are stepped by the player loop while the object is active.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine(methodName, value, true);
		}

		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo method = Engine.FindMessage(GetType(), methodName, value, hasValue);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)method.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Engine.Report(e.InnerException, this, methodName);
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		// Stops only the coroutines of this script that were started by this name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.s_coroutines.ToArray())
			{
				if (ReferenceEquals(co.m_owner, this) && co.m_methodName == methodName) Engine.StopCoroutine(co);
			}
		}

		// Stops that coroutine of this script, however it was started.
		public void StopCoroutine(Coroutine routine)
		{
			if (ReferenceEquals(routine.m_owner, this)) Engine.StopCoroutine(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.s_coroutines.ToArray())
			{
				if (ReferenceEquals(co.m_owner, this)) Engine.StopCoroutine(co);
			}
		}

		// Calls the method after time seconds of scaled time (dropped if the object is inactive then).
		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvoke(this, null);
		}
	}
}

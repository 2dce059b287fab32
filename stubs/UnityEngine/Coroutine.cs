// Stand-in for the Unity engine: Coroutine, a running IEnumerator stepped by the player loop.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal bool m_done;
		internal int m_lastFrame = -1;
		internal double m_resumeAt = -1;
		internal Coroutine m_waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_routine = routine;
			m_methodName = methodName;
		}
	}
}

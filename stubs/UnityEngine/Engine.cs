// Stand-in for the Unity engine: Engine, the player loop and the hooks the host and tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
		}

		class ContactPair
		{
			public Collider a;
			public Collider b;
			public bool trigger;
		}

		// Every live GameObject and component (prefabs too), in creation order.
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();
		static readonly List<ContactPair> s_contacts = new List<ContactPair>();
		static readonly List<Object> s_destroyQueue = new List<Object>();

		static readonly Dictionary<(Type, string), MethodInfo[]> s_messages = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo> s_plainMessages = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> s_copiedFields = new Dictionary<Type, FieldInfo[]>();
		static Dictionary<string, Type> s_componentTypes;

		static TextWriter s_output;
		static bool s_inFrame;
		static bool s_loading;
		static int s_buildDepth;
		static string s_pendingScene;
		static double s_fixedAccumulator;

		// Real seconds per frame.
		public static float FrameTime { get; set; } = 0.02f;

		// Where Print writes (Console.Out unless set).
		public static TextWriter Output
		{
			get { return s_output ?? Console.Out; }
			set { s_output = value; }
		}

		// Builds the named scene's objects; set by the host.
		public static Action<string> SceneBuilder { get; set; }

		public static bool QuitRequested { get; set; }

		public static bool IsBuilding { get { return s_buildDepth > 0; } }

		// Raised every frame after Update (tweens and other per-frame stand-ins).
		public static event Action FrameUpdate;

		// Raised by Reset so that stand-ins with static state clear it.
		public static event Action Resetting;

		public static void Print(string line)
		{
			Output.WriteLine(line);
		}

		// ---- the player loop ----

		// One frame: Start, FixedUpdate and physics, Update, FrameUpdate, coroutines, Invokes,
		// animations, LateUpdate, destroys, then a queued scene load.
		public static void Step()
		{
			if (s_inFrame) throw new InvalidOperationException("Engine.Step called during a frame.");
			s_inFrame = true;
			try
			{
				Time.BeginFrame(FrameTime);
				Input.BeginFrame();
				RunStarts();
				float frameDelta = Time.deltaTime;
				if (Time.timeScale > 0f)
				{
					float step = Time.fixedDeltaTime;
					s_fixedAccumulator += frameDelta;
					while (step > 0f && s_fixedAccumulator >= step - 1e-5)
					{
						s_fixedAccumulator -= step;
						Time.deltaTime = step;
						FixedStep(step);
					}
					Time.deltaTime = frameDelta;
				}
				Broadcast("Update");
				RaiseFrameUpdate();
				RunCoroutines();
				RunInvokes();
				AdvanceAnimations();
				Broadcast("LateUpdate");
				FlushDestroys();
				if (s_pendingScene != null)
				{
					string scene = s_pendingScene;
					s_pendingScene = null;
					LoadNow(scene);
				}
			}
			finally
			{
				s_inFrame = false;
			}
		}

		// Runs as many frames as cover realSeconds.
		public static void Run(float realSeconds)
		{
			int frames = (int)Math.Ceiling(realSeconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Step();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (Component c in s_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null || mb.m_started || !mb.m_awoken || mb.m_destroyed || !mb.m_enabled) continue;
					if (!mb.m_gameObject.activeInHierarchy) continue;
					mb.m_started = true;
					any = true;
					SendLifecycle(mb, "Start");
				}
				if (!any) break;
			}
		}

		// Update, LateUpdate, FixedUpdate: enabled, started scripts on active objects.
		static void Broadcast(string message)
		{
			foreach (Component c in s_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_destroyed || !mb.m_started || !mb.m_enabled) continue;
				MethodInfo method = PlainMessage(mb.GetType(), message);
				if (method == null || !mb.m_gameObject.activeInHierarchy) continue;
				Call(mb, method, null);
			}
		}

		static void FixedStep(float dt)
		{
			Broadcast("FixedUpdate");
			foreach (Component c in s_components.ToArray())
			{
				Rigidbody body = c as Rigidbody;
				if ((object)body == null || body.m_destroyed || body.isKinematic || !body.m_gameObject.activeInHierarchy) continue;
				// Bodies here move only by their velocity, slowed by drag, and then carry on
				// moving. Unity's physics also applies gravity to bodies that use it, and it
				// pushes colliding bodies apart.
				body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
				body.transform.position += body.velocity * dt;
			}
			foreach (ContactPair pair in s_contacts.ToArray())
			{
				if (!s_contacts.Contains(pair)) continue;
				if (!Alive(pair.a) || !Alive(pair.b))
				{
					s_contacts.Remove(pair);
					continue;
				}
				SendContact(pair, pair.trigger ? "OnTriggerStay" : "OnCollisionStay");
			}
		}

		static void RaiseFrameUpdate()
		{
			Action handlers = FrameUpdate;
			if (handlers == null) return;
			foreach (Action handler in handlers.GetInvocationList())
			{
				try
				{
					handler();
				}
				catch (Exception e)
				{
					Report(e, null, "FrameUpdate");
				}
			}
		}

		static void AdvanceAnimations()
		{
			foreach (Component c in s_components.ToArray())
			{
				Animation animation = c as Animation;
				if ((object)animation == null || animation.m_destroyed || !animation.m_enabled) continue;
				if (animation.m_gameObject.activeInHierarchy) animation.Advance(Time.deltaTime);
			}
		}

		// ---- messages ----

		// Methods of that name on the type, most derived first, public or private, up to MonoBehaviour.
		static MethodInfo[] Messages(Type type, string name)
		{
			MethodInfo[] found;
			if (s_messages.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				}
			}
			found = list.ToArray();
			s_messages[(type, name)] = found;
			return found;
		}

		// The method taking no argument, if any.
		static MethodInfo PlainMessage(Type type, string name)
		{
			MethodInfo found;
			if (s_plainMessages.TryGetValue((type, name), out found)) return found;
			found = FindMessage(type, name, null, false);
			s_plainMessages[(type, name)] = found;
			return found;
		}

		// The method to call for a message: one taking the value if one is given, else one taking nothing.
		internal static MethodInfo FindMessage(Type type, string name, object value, bool hasValue)
		{
			MethodInfo noArgument = null;
			foreach (MethodInfo m in Messages(type, name))
			{
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length == 0)
				{
					if (!hasValue) return m;
					if (noArgument == null) noArgument = m;
				}
				else if (hasValue && Accepts(parameters[0].ParameterType, value))
				{
					return m;
				}
			}
			return noArgument;
		}

		static bool Accepts(Type parameterType, object value)
		{
			if (value == null) return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
			return parameterType.IsInstanceOfType(value);
		}

		static void SendLifecycle(MonoBehaviour mb, string message)
		{
			MethodInfo method = PlainMessage(mb.GetType(), message);
			if (method != null) Call(mb, method, null);
		}

		// Calls a script method; an exception is printed (as Unity logs it) and the loop goes on.
		// A message method that returns IEnumerator is started as a coroutine, as in Unity.
		internal static void Call(MonoBehaviour target, MethodInfo method, object[] args)
		{
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, target, method.Name);
				return;
			}
			if (result is IEnumerator routine) StartCoroutine(target, routine, method.Name);
		}

		internal static void Report(Exception e, Component where, string method)
		{
			string place = (object)where == null ? " [" + method + "]" : " [" + where.GetType().Name + "." + method + " on '" + where.name + "']";
			string at = "";
			if (e.StackTrace != null)
			{
				string first = e.StackTrace.Split('\n')[0].Trim();
				if (first.Length > 0) at = " " + first;
			}
			Print("[error] " + e.GetType().Name + ": " + e.Message + place + at);
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = Deliver(go, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// To every script on the object (enabled or not), if the object is active.
		static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
		{
			if ((object)go == null || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_destroyed) continue;
				MethodInfo method = FindMessage(mb.GetType(), methodName, value, hasValue);
				if (method == null) continue;
				received = true;
				Call(mb, method, method.GetParameters().Length == 1 ? new[] { value } : null);
			}
			return received;
		}

		// ---- activation ----

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void Register(Component c)
		{
			s_components.Add(c);
		}

		internal static void Unregister(Component c)
		{
			c.m_destroyed = true;
			s_components.Remove(c);
		}

		// The object and all below it, parents before children.
		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(go.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<GameObject> list)
		{
			list.Add(t.m_gameObject);
			foreach (Transform child in t.m_children) AddSubtree(child, list);
		}

		// Brings the scripts of the object and its children in line with their active state.
		internal static void Sync(GameObject go)
		{
			if (IsBuilding || go.m_destroyed) return;
			foreach (GameObject g in Subtree(go))
			{
				foreach (Component c in g.m_components.ToArray())
				{
					if (c is MonoBehaviour mb) SyncBehaviour(mb);
				}
			}
		}

		// Awake when first active; OnEnable/OnDisable as (active and enabled) changes; an inactive
		// object's coroutines stop.
		internal static void SyncBehaviour(MonoBehaviour mb)
		{
			if (IsBuilding || mb.m_destroyed) return;
			GameObject go = mb.m_gameObject;
			if (!mb.m_awoken && go.activeInHierarchy)
			{
				mb.m_awoken = true;
				SendLifecycle(mb, "Awake");
				if (mb.m_destroyed) return;
			}
			bool active = go.activeInHierarchy;
			bool wanted = active && mb.m_enabled && mb.m_awoken;
			if (wanted && !mb.m_enableSent)
			{
				mb.m_enableSent = true;
				SendLifecycle(mb, "OnEnable");
			}
			else if (!wanted && mb.m_enableSent)
			{
				mb.m_enableSent = false;
				SendLifecycle(mb, "OnDisable");
			}
			if (!go.activeInHierarchy) StopCoroutinesOf(mb);
		}

		// Runs build with messages held back, then gives every active object's scripts Awake and
		// OnEnable in creation order, as Unity does after loading a scene.
		public static void BuildScene(Action build)
		{
			s_buildDepth++;
			try
			{
				if (build != null) build();
			}
			finally
			{
				s_buildDepth--;
			}
			if (s_buildDepth > 0) return;
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (c is MonoBehaviour mb) SyncBehaviour(mb);
				}
			}
		}

		// A GameObject outside the scene: nothing runs on it or on what is parented under it.
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_prefabRoot = true;
			return go;
		}

		// Live scene objects, active or not (prefabs excluded).
		public static List<GameObject> AllGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_objects)
			{
				if (go.InScene) list.Add(go);
			}
			return list;
		}

		// ---- scenes ----

		// Queued to the end of the frame inside one; done at once outside.
		public static void LoadScene(string name)
		{
			if (s_inFrame || s_loading || s_buildDepth > 0)
			{
				s_pendingScene = name;
			}
			else
			{
				s_pendingScene = null;
				LoadNow(name);
			}
		}

		static void LoadNow(string name)
		{
			s_loading = true;
			try
			{
				FlushDestroys();
				foreach (GameObject go in s_objects.ToArray())
				{
					if (go.m_destroyed || (object)go.transform.m_parent != null || go.m_prefabRoot || go.m_dontDestroy) continue;
					DestroyObject(go, true);
				}
				FlushDestroys();
				// Unity reports the loaded scene's build index here. This stub always gives -1,
				// both to Application.loadedLevel and to OnLevelWasLoaded.
				int index = -1;
				Application.loadedLevelName = name;
				Application.loadedLevel = index;
				Print("[scene] " + name);
				// The survivors (DontDestroyOnLoad objects) hear of the load before the new scene is built.
				foreach (Component c in s_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null || mb.m_destroyed || !mb.m_awoken || !mb.m_gameObject.activeInHierarchy) continue;
					// Unity also sends OnLevelWasLoaded to the new scene's own objects, after
					// their Awake. Here only scripts that were already awake, on active objects
					// that survived the load, receive it, and only through an overload that takes
					// the index.
					MethodInfo method = FindMessage(mb.GetType(), "OnLevelWasLoaded", index, true);
					if (method != null && method.GetParameters().Length == 1) Call(mb, method, new object[] { index });
				}
				Action<string> builder = SceneBuilder;
				BuildScene(() =>
				{
					if (builder != null) builder(name);
				});
			}
			finally
			{
				s_loading = false;
			}
		}

		// Destroys everything (DontDestroyOnLoad objects and prefabs too) without messages, and
		// clears the clock, input and queues; for tests.
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			foreach (Coroutine co in s_coroutines) co.m_done = true;
			s_objects.Clear();
			s_components.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_contacts.Clear();
			s_destroyQueue.Clear();
			s_pendingScene = null;
			s_fixedAccumulator = 0;
			QuitRequested = false;
			Time.Clear();
			Input.Clear();
			AudioListener.volume = 1f;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			Application.targetFrameRate = -1;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			PlayerPrefs.Invalidate();
			Resources.Clear();
			Action resetting = Resetting;
			if (resetting != null) resetting();
		}

		// ---- destroying ----

		internal static void QueueDestroy(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			foreach (Object queued in s_destroyQueue)
			{
				if (ReferenceEquals(queued, obj)) return;
			}
			s_destroyQueue.Add(obj);
		}

		static void FlushDestroys()
		{
			for (int pass = 0; pass < 100 && s_destroyQueue.Count > 0; pass++)
			{
				Object[] batch = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in batch)
				{
					if (o.m_destroyed) continue;
					if (o is GameObject go) DestroyObject(go, true);
					else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					else if (o is Component c) DestroyComponent(c);
					else o.m_destroyed = true;
				}
			}
		}

		// OnDisable to the enabled scripts of the object and its children, then OnDestroy to those
		// that were awake; then they are gone.
		static void DestroyObject(GameObject go, bool messages)
		{
			List<GameObject> tree = Subtree(go);
			if (messages)
			{
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						if (c is MonoBehaviour mb && mb.m_enableSent && !mb.m_destroyed)
						{
							mb.m_enableSent = false;
							SendLifecycle(mb, "OnDisable");
						}
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_components.ToArray())
					{
						if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) SendLifecycle(mb, "OnDestroy");
					}
				}
			}
			go.transform.SetParentRaw(null);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_components) Forget(c);
				g.m_destroyed = true;
				s_objects.Remove(g);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_enableSent)
				{
					mb.m_enableSent = false;
					SendLifecycle(mb, "OnDisable");
				}
				if (mb.m_awoken) SendLifecycle(mb, "OnDestroy");
			}
			c.m_gameObject.m_components.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			Unregister(c);
			if (c is MonoBehaviour mb)
			{
				StopCoroutinesOf(mb);
				CancelInvoke(mb, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started: the routine is null.");
				return null;
			}
			if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		// One step; what it yields decides the next: null (next frame), WaitForSeconds (scaled time),
		// a Coroutine or a nested IEnumerator (when that one ends).
		static void Advance(Coroutine co)
		{
			co.m_lastFrame = Time.frameCount;
			co.m_waitFor = null;
			co.m_resumeAt = -1;
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e, co.m_owner, co.m_methodName ?? co.m_routine.GetType().Name);
				more = false;
			}
			if (co.m_done) return;
			if (!more)
			{
				Finish(co);
				return;
			}
			object current = co.m_routine.Current;
			// Any other yielded value resumes on the next frame after Update, as null does,
			// because this stub checks no other types. In Unity, WaitForEndOfFrame and
			// WaitForFixedUpdate resume at other points of the frame.
			if (current is WaitForSeconds wait) co.m_resumeAt = Time.s_time + wait.m_seconds;
			else if (current is Coroutine other) co.m_waitFor = other;
			else if (current is IEnumerator nested) co.m_waitFor = StartCoroutine(co.m_owner, nested, null);
		}

		static void Finish(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
			foreach (Coroutine waiter in s_coroutines.ToArray())
			{
				if (!waiter.m_done && ReferenceEquals(waiter.m_waitFor, co) && waiter.m_lastFrame != Time.frameCount) Advance(waiter);
			}
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		static void StopCoroutinesOf(MonoBehaviour mb)
		{
			for (int i = s_coroutines.Count - 1; i >= 0; i--)
			{
				Coroutine co = s_coroutines[i];
				if (ReferenceEquals(co.m_owner, mb))
				{
					co.m_done = true;
					s_coroutines.RemoveAt(i);
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_lastFrame == Time.frameCount) continue;
				MonoBehaviour owner = co.m_owner;
				if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
				{
					StopCoroutine(co);
					continue;
				}
				if ((object)co.m_waitFor != null)
				{
					if (!co.m_waitFor.m_done) continue;
				}
				else if (co.m_resumeAt >= 0 && Time.s_time + 1e-4 < co.m_resumeAt)
				{
					continue;
				}
				Advance(co);
			}
		}

		// ---- Invoke ----

		internal static void Invoke(MonoBehaviour owner, string methodName, float time)
		{
			if (PlainMessage(owner.GetType(), methodName) == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			s_invokes.Add(new InvokeCall { owner = owner, method = methodName, due = Time.s_time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			s_invokes.RemoveAll(call => ReferenceEquals(call.owner, owner) && (methodName == null || call.method == methodName));
		}

		// Due calls run (also on disabled scripts); a call due while its object is inactive is dropped.
		static void RunInvokes()
		{
			foreach (InvokeCall call in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(call)) continue;
				if (call.owner.m_destroyed)
				{
					s_invokes.Remove(call);
					continue;
				}
				if (Time.s_time + 1e-4 < call.due) continue;
				s_invokes.Remove(call);
				if (!call.owner.m_gameObject.activeInHierarchy) continue;
				Call(call.owner, PlainMessage(call.owner.GetType(), call.method), null);
			}
		}

		// ---- physics contacts ----

		// Two colliders start touching: OnTriggerEnter if either is a trigger, else OnCollisionEnter.
		public static void Contact(Collider a, Collider b)
		{
			// Unity sends trigger messages only when one of the pair has a Rigidbody, and
			// collision messages only when one has a non-kinematic Rigidbody. Here any two live
			// colliders get the messages, with or without bodies.
			if (!Alive(a) || !Alive(b) || ReferenceEquals(a, b) || FindPair(a, b) != null) return;
			ContactPair pair = new ContactPair { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
			s_contacts.Add(pair);
			SendContact(pair, pair.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
		}

		// Two colliders stop touching: OnTriggerExit or OnCollisionExit.
		public static void Part(Collider a, Collider b)
		{
			ContactPair pair = FindPair(a, b);
			if (pair == null) return;
			s_contacts.Remove(pair);
			if (Alive(a) && Alive(b)) SendContact(pair, pair.trigger ? "OnTriggerExit" : "OnCollisionExit");
		}

		static ContactPair FindPair(Collider a, Collider b)
		{
			foreach (ContactPair pair in s_contacts)
			{
				if ((ReferenceEquals(pair.a, a) && ReferenceEquals(pair.b, b)) || (ReferenceEquals(pair.a, b) && ReferenceEquals(pair.b, a))) return pair;
			}
			return null;
		}

		static bool Alive(Collider c)
		{
			if (c == null || !c.enabled || !c.m_gameObject.activeInHierarchy) return false;
			Rigidbody body = c.attachedRigidbody;
			return body == null || body.detectCollisions;
		}

		static void SendContact(ContactPair pair, string message)
		{
			if (pair.trigger)
			{
				DeliverContact(pair.a, message, pair.b);
				DeliverContact(pair.b, message, pair.a);
			}
			else
			{
				DeliverContact(pair.a, message, new Collision(pair.b));
				DeliverContact(pair.b, message, new Collision(pair.a));
			}
		}

		// To the collider's object, and to its rigidbody's object if that is another one.
		static void DeliverContact(Collider self, string message, object other)
		{
			GameObject go = self.m_gameObject;
			Deliver(go, message, other, true);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.m_gameObject, go)) Deliver(body.m_gameObject, message, other, true);
		}

		// ---- Instantiate ----

		// A GameObject (or a component's GameObject) is copied with its children and components;
		// references into the copied tree point at the copies. Other objects are copied plainly.
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component component) source = component.m_gameObject;
			if ((object)source == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copied = new List<Component>();
			GameObject copy = CopyTree(source, null, map, copied);
			foreach (Component from in copied) CopyFields(from, (Component)map[from], map);
			foreach (Component from in copied) ((Component)map[from]).AfterClone(from);
			copy.name = source.name + "(Clone)";
			Transform t = copy.transform;
			t.m_localPosition = placed ? position : source.transform.position;
			t.m_localRotation = placed ? rotation : source.transform.rotation;
			t.m_localScale = source.transform.m_localScale;
			copy.m_prefabRoot = false;
			Sync(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, GameObject parentCopy, Dictionary<object, object> map, List<Component> copied)
		{
			GameObject go = new GameObject(source.name);
			if ((object)parentCopy == null) go.m_prefabRoot = true;
			else go.transform.SetParentRaw(parentCopy.transform);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_activeSelf = source.m_activeSelf;
			Transform from = source.transform;
			if (from.GetType() != typeof(Transform))
			{
				Transform replacement = (Transform)Activator.CreateInstance(from.GetType(), true);
				replacement.m_gameObject = go;
				go.transform.ReplaceWith(replacement);
				copied.Add(from);
			}
			Transform to = go.transform;
			to.m_localPosition = from.m_localPosition;
			to.m_localRotation = from.m_localRotation;
			to.m_localScale = from.m_localScale;
			map[source] = go;
			map[from] = to;
			for (int i = 1; i < source.m_components.Count; i++)
			{
				Component c = source.m_components[i];
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				Register(copy);
				map[c] = copy;
				copied.Add(c);
			}
			foreach (Transform child in from.m_children.ToArray()) CopyTree(child.m_gameObject, go, map, copied);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			foreach (FieldInfo field in CopiedFields(from.GetType()))
			{
				field.SetValue(to, Remap(field.GetValue(from), map));
			}
			if (from is Behaviour behaviour) ((Behaviour)to).m_enabled = behaviour.m_enabled;
		}

		// All instance fields declared below the engine's base classes, except events/delegates.
		static FieldInfo[] CopiedFields(Type type)
		{
			FieldInfo[] fields;
			if (s_copiedFields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			// Unity's Instantiate copies only serialized fields. Here every instance field that is
			// not a delegate is copied, private and non-serialized ones included. A field holding
			// a plain class instance or a dictionary is copied by reference, so the copy shares
			// that object with the original.
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
				}
			}
			fields = list.ToArray();
			s_copiedFields[type] = fields;
			return fields;
		}

		// Objects of the copied tree become their copies; lists and arrays are new ones.
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o)
			{
				object copy;
				return map.TryGetValue(o, out copy) ? copy : o;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			return value;
		}

		// ---- data ----

		// Text of an embedded data file of the game (e.g. "Data/dialogues.txt"), or null.
		public static string ReadData(string name)
		{
			using (Stream stream = typeof(Engine).Assembly.GetManifestResourceStream(name))
			{
				if (stream == null) return null;
				using (StreamReader reader = new StreamReader(stream)) return reader.ReadToEnd();
			}
		}

		// A component class of the game assembly by its name (the game's own class wins a clash).
		internal static Type FindComponentType(string name)
		{
			if (s_componentTypes == null)
			{
				s_componentTypes = new Dictionary<string, Type>();
				foreach (Type t in typeof(Engine).Assembly.GetTypes())
				{
					if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
					Type known;
					if (!s_componentTypes.TryGetValue(t.Name, out known) || (known.Namespace != null && t.Namespace == null)) s_componentTypes[t.Name] = t;
					if (t.FullName != t.Name) s_componentTypes[t.FullName] = t;
				}
			}
			Type type;
			return s_componentTypes.TryGetValue(name, out type) ? type : null;
		}
	}
}

// Stand-in for UnityEngine.Events (Unity is not available here): UnityAction and UnityEvent with
// runtime listeners (AddListener / RemoveAllListeners) and persistent listeners, the calls a scene file
// wires to a public method, which the host adds and which RemoveAllListeners leaves in place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call as a scene file stores it: target object, public method name, optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> persistentCalls;

        // Runtime listeners are not serialized, so Instantiate's copy of an event starts without them.
        static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> runtimeCalls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();
        List<Delegate> Runtime => runtimeCalls.GetValue(this, _ => new List<Delegate>());

        protected void AddCall(Delegate call) => Runtime.Add(call);

        public void RemoveAllListeners() => Runtime.Clear();

        /// <summary>Host: wires target.methodName() (or target.methodName(eventArgument)) as a scene file would.</summary>
        public void AddPersistentListener(Object target, string methodName)
            => (persistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall { target = target, methodName = methodName });

        /// <summary>Host: wires target.methodName(argument) with a fixed argument, as a scene file would.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument)
            => (persistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall { target = target, methodName = methodName, hasArgument = true, argument = argument });

        // Persistent calls run first, then runtime listeners, each on a snapshot of the lists.
        protected void InvokeCalls(bool hasEventArg, object eventArg, Action<Delegate> runRuntime)
        {
            if (persistentCalls != null)
                foreach (PersistentCall call in persistentCalls.ToList())
                    if (call.target != null) RunPersistent(call, hasEventArg, eventArg);
            foreach (Delegate d in Runtime.ToList()) runRuntime(d);
        }

        static void RunPersistent(PersistentCall call, bool hasEventArg, object eventArg)
        {
            var methods = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == call.methodName).ToList();
            if (call.hasArgument || hasEventArg)
            {
                object arg = call.hasArgument ? call.argument : eventArg;
                MethodInfo one = methods.FirstOrDefault(m => m.GetParameters().Length == 1);
                if (one != null)
                {
                    Type p = one.GetParameters()[0].ParameterType;
                    if (arg != null && !p.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, p);
                    Run(one, call.target, new[] { arg });
                    return;
                }
            }
            MethodInfo none = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (none == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
            Run(none, call.target, null);
        }

        static void Run(MethodInfo m, object target, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void Invoke() => InvokeCalls(false, null, d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void Invoke(T0 arg0) => InvokeCalls(true, arg0, d => ((UnityAction<T0>)d)(arg0));
    }
}

// Stand-in for UnityEngine.Events. Listeners added in code (AddListener) are runtime ones; those a
// designer connects in the inspector are persistent calls (AddPersistentCall): a target and a method
// called with the event's own arguments, with one fixed argument, or with none. A clone carries the
// persistent calls, pointed at its own objects. Persistent calls run first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<(Object target, MethodInfo method, object[] args)> calls = new List<(Object, MethodInfo, object[])>();
        internal List<Delegate> listeners = new List<Delegate>();

        /// <summary>The inspector's wiring: with an argument it is passed every time, else the event's
        /// arguments are when the method takes them, else the method takes none.</summary>
        public void AddPersistentCall(Object target, string methodName, params object[] argument)
        {
            Type[] types = GetType().BaseType.IsGenericType ? GetType().BaseType.GetGenericArguments() : GetType().GetGenericArguments();
            MethodInfo[] named = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == methodName).ToArray();
            bool Takes(MethodInfo m, Func<Type, int, bool> fits) => m.GetParameters().Length == (argument.Length > 0 ? 1 : types.Length)
                && m.GetParameters().Select((p, i) => fits(p.ParameterType, i)).All(ok => ok);
            MethodInfo method = argument.Length > 0
                ? named.FirstOrDefault(m => Takes(m, (p, i) => p.IsInstanceOfType(argument[0])))
                : named.FirstOrDefault(m => Takes(m, (p, i) => p.IsAssignableFrom(types[i])));
            method ??= named.FirstOrDefault(m => m.GetParameters().Length == 0 && argument.Length == 0)
                ?? throw new MissingMethodException(target.GetType().Name, methodName);
            calls.Add((target, method, argument.Length > 0 ? argument : method.GetParameters().Length == 0 ? new object[0] : null));
        }

        protected void Invoke(object[] args)
        {
            foreach (var (target, method, fixedArgs) in calls.ToArray())
                if (target != null) Engine.Invoke(method, target, fixedArgs ?? args);
            foreach (Delegate listener in listeners.ToArray()) Engine.Invoke(listener.Method, listener.Target, args);
        }

        internal UnityEventBase CopyFor(Dictionary<object, object> clones)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(c => ((Object)Engine.CopyValue(c.target, clones), c.method,
                c.args?.Select(a => Engine.CopyValue(a, clones)).ToArray())).ToList();
            copy.listeners = new List<Delegate>();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() => Invoke(new object[0]);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) => Invoke(new object[] { arg0 });
    }
}

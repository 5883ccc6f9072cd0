using UnityEngine;

namespace FENNODEX
{
    public static class UI
    {
        /// <summary>
        /// A delegate that calls the named method of the target with the given arguments, in
        /// order, e.g. a click that passes its own index.
        /// </summary>
        public static EventDelegate MakeEventDelegate(MonoBehaviour target, string methodName, params object[] args)
        {
            EventDelegate eventDelegate = new EventDelegate(target, methodName);
            EventDelegate.Parameter parameter = null;

            for (int i = 0; i < args.Length; ++i)
            {
                parameter = new EventDelegate.Parameter();
                parameter.value = args[i];
                eventDelegate.parameters[i] = parameter;
            }

            return eventDelegate;
        }
    }
}

// Stands in for PlatformSupport's NotifyCollectionChangedEventArgs: what changed, for the src event handler.
using System;

namespace PlatformSupport.Collections.Specialized
{
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedAction Action { get; private set; }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            Action = action;
        }
    }
}

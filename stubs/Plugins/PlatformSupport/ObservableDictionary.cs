// Stands in for PlatformSupport's ObservableDictionary: its callers only fill it and read it back, so no change events.
using System.Collections.Generic;

namespace PlatformSupport.Collections.ObjectModel
{
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}

/*
 * Declares a non-generic set of object elements on top of ICollection, adding single and bulk add
 * and remove, Contains, Clear, and emptiness, fixed-size and read-only flags.
 */
using System.Collections;

namespace Org.BouncyCastle.Utilities.Collections
{
    public interface ISet
        : ICollection
    {
        void Add(object o);

        void AddAll(IEnumerable e);

        void Clear();

        bool Contains(object o);

        bool IsEmpty { get; }

        bool IsFixedSize { get; }

        bool IsReadOnly { get; }

        void Remove(object o);

        void RemoveAll(IEnumerable e);
    }
}

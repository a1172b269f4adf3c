using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalnoVia.Properties
{
    /// <summary>
    /// A dictionary that an object lends out for reading.
    /// </summary>
    public interface IDictionaryMember<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
    {
    }

    internal sealed class DictionaryMember<TKey, TValue> : ReadOnlyDictionary<TKey, TValue>, IDictionaryMember<TKey, TValue>
    {
        public DictionaryMember(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        {
        }
    }
}

// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;

namespace ActiproSoftware.Text;

/// <summary>Values keyed by object. A missing key reads as null.</summary>
public class PropertyDictionary
{
    private readonly Dictionary<object, object> items = new Dictionary<object, object>();

    public object this[object key]
    {
        get => key != null && items.TryGetValue(key, out object value) ? value : null;
        set => items[key] = value;
    }

    public int Count => items.Count;

    /// <summary>A copy of the keys, so the dictionary may change while they are enumerated.</summary>
    public ICollection<object> Keys => new List<object>(items.Keys);

    public bool ContainsKey(object key) => key != null && items.ContainsKey(key);
    public bool Remove(object key) => key != null && items.Remove(key);

    /// <summary>Gets the value stored under the key when it is a <typeparamref name="T"/>.</summary>
    public bool TryGetValue<T>(object key, out T value)
    {
        if (key != null && items.TryGetValue(key, out object stored) && stored is T typed)
        {
            value = typed;
            return true;
        }
        value = default;
        return false;
    }
}

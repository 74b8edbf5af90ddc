/*
 * Maps each key to a list of values, creating the list on the first Add and dropping the key once
 * Remove empties it. No key is ever listed without values, and values may repeat under one key or
 * across keys.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Usuals
{
  public class MultiValueDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, IReadOnlyList<TValue>>>
  {
    public void Add (TKey _key, TValue _value)
    {
      if (!mValues.TryGetValue(_key, out List<TValue> values))
      {
        values = new List<TValue>();
        mValues.Add(_key, values);
      }

      values.Add(_value);
    }

    public void Remove (TKey _key, TValue _value)
    {
      // Removes only the first equal value; an absent key or value leaves everything unchanged.
      if (mValues.TryGetValue(_key, out List<TValue> values) && values.Remove(_value) && values.Count == 0)
      {
        mValues.Remove(_key);
      }
    }

    public bool TryGetKey (TValue _value, out TKey _key)
    {
      // Searches every list in turn. If a value sits under several keys, which key is returned
      // depends on dictionary enumeration order, which is unspecified.
      foreach (var key_values in mValues)
      {
        if (key_values.Value.Contains(_value))
        {
          _key = key_values.Key;
          return true;
        }
      }

      _key = default(TKey);
      return false;
    }

    public IEnumerator<KeyValuePair<TKey, IReadOnlyList<TValue>>> GetEnumerator ()
    {
      return mValues.Select(key_values => new KeyValuePair<TKey, IReadOnlyList<TValue>>(key_values.Key, key_values.Value)).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator ()
    {
      return GetEnumerator();
    }

    private Dictionary<TKey, List<TValue>> mValues = new Dictionary<TKey, List<TValue>>();
  }
}

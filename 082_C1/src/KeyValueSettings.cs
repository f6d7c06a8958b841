/*
 * Parses and rebuilds a settings string of "key:value;" pairs, storing keys lowercased in a
 * Hashtable so that every lookup is case-insensitive. An empty value removes a key instead of
 * storing it, so ToString never emits empty entries.
 */
using System.Collections;
using System.Text;

// list of "key:value;" pairs, keys are case-insensitive
internal class KeyValueSettings
{
  /// <summary>
  /// Keys are always stored in lowercase form; every accessor lowercases its argument before
  /// touching the table.
  /// </summary>
  private Hashtable _values;

  public KeyValueSettings(string text)
  {
    _values = new Hashtable();
    if (string.IsNullOrEmpty(text))
      return;

    // Empty segments, such as the one after a trailing ';', are skipped by AddPair.
    foreach (string pair in text.Split(new char[] { ';' }))
      AddPair(pair);
  }

  public string GetValue(string key)
  {
    // The Hashtable indexer gives null for a missing key, so callers get null rather than an
    // exception; a null key throws on ToLowerInvariant.
    return (string)_values[key.ToLowerInvariant()];
  }

  public void SetValue(string key, string value)
  {
    if (string.IsNullOrEmpty(value))
    {
      RemoveKey(key.ToLowerInvariant());
      return;
    }
    _values[key.ToLowerInvariant()] = value;
  }

  public void AddPair(string pair)
  {
    if (string.IsNullOrEmpty(pair))
      return;

    string[] parts = pair.Split(new char[] { ':' }, 2);
    if (parts.Length != 2)
      return;

    // The key is lowercased and trimmed and the value trimmed, so " A : 1 " stores "a" → "1"; "a:
    // " removes "a".
    string key = parts[0].ToLowerInvariant().Trim();
    string value = parts[1].Trim();
    if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
    {
      RemoveKey(key);
      return;
    }
    _values[key] = value;
  }

  public bool ContainsKey(string key)
  {
    return _values.ContainsKey(key.ToLowerInvariant());
  }

  public void RemoveKey(string key)
  {
    if (ContainsKey(key))
      _values.Remove(key.ToLowerInvariant());
  }

  public ICollection Keys
  {
    get { return _values.Keys; }
  }

  public override string ToString()
  {
    StringBuilder sb = new StringBuilder();
    // Output order follows Hashtable enumeration, not insertion order; "A:1;b:2" can come back as
    // "b:2;a:1;".
    foreach (DictionaryEntry entry in _values)
    {
      if (!string.IsNullOrEmpty((string)entry.Value))
        sb.Append((string)entry.Key + ":" + (string)entry.Value + ";");
    }
    return sb.ToString();
  }
}

/*
 * Fills named placeholders in text from stored values: each key found in the text is replaced by
 * its positional index, and the text is then passed to string.Format, so a key written inside
 * braces becomes {0}, {1} and so on.
 */
using System.Collections;

using System;

internal class NamedFormatter
{
    // Fields
    private Hashtable values = new Hashtable();

    // Methods
    internal object this[string key]
    {
        get
        {
            return this.values[key];
        }
        set
        {
            this.values[key] = value;
        }
    }

    internal void Clear()
    {
        this.values.Clear();
    }

    internal string Format(string text)
    {
        string result = text;
        int count = 0;
        // The first pass only counts the keys present, to size the argument array.
        foreach (string key in this.values.Keys)
        {
            if (result.IndexOf(key) != -1)
            {
                count++;
            }
        }
        if (count > 0)
        {
            object[] args = (object[])Array.CreateInstance(typeof(object), count);
            count = 0;
            foreach (string key in this.values.Keys)
            {
                if (result.IndexOf(key) != -1)
                {
                    args[count] = this.values[key];
                    // Replace swaps every occurrence of the key, including inside longer text;
                    // indices follow the Hashtable's key order.
                    result = result.Replace(key, count.ToString());
                    count++;
                }
            }
            // If Format throws, the text with indices already substituted is returned, not the
            // input.
            try
            {
                result = string.Format(result, args);
            }
            catch
            {
            }
        }
        return result;
    }
}

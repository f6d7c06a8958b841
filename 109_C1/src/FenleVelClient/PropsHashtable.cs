/*
 * Maps int keys to objects using two parallel arrays, where position i in keys matches position i
 * in values, plus a bit vector marking which keys are present. Set and Remove keep the bits and
 * the arrays in step. Each insertion or removal reallocates both arrays one slot larger or
 * smaller. An empty table holds null arrays.
 */
using System;

namespace C1.FenleVelClient
{
  /// <summary>
  /// Provides a lightweight implementation of Hashtable.
  /// </summary>
  internal class PropsHashtable
  {
    private BitVector128 flags;
    private int[] keys;
    private object[] values;

    internal BitVector128 Flags
    {
      get
      {
        return this.flags;
      }
      set
      {
        this.flags = value;
      }
    }

    public void Clear()
    {
      this.keys = null;
      this.values = null;
      this.flags.Clear();
    }

    public int IndexOf(int key)
    {
      // Testing the bit first rejects absent keys before the linear scan.
      if (!this.flags.IsBitSet(key))
        return -1;
      if (this.keys == null)
        return -1;
      for (int index = 0; index < this.keys.Length; ++index)
      {
        if (this.keys[index] == key)
          return index;
      }
      return -1;
    }

    public void Set(int key, object value)
    {
      // The bit is set before the lookup so that IndexOf, which tests it first, can find an
      // existing key; for a new key the scan still returns -1.
      this.flags.SetBit(key, true);
      if (this.keys == null)
      {
        this.keys = new int[1]{ key };
        this.values = new object[1]{ value };
      }
      else
      {
        int index1 = this.IndexOf(key);
        if (index1 != -1)
        {
          this.values[index1] = value;
        }
        else
        {
          // New keys are appended at the end, so entries keep insertion order: keys {3,7} plus 5
          // become {3,7,5}.
          int[] oldKeys = this.keys;
          this.keys = new int[this.keys.Length + 1];
          Array.Copy(oldKeys, this.keys, oldKeys.Length);
          this.keys[this.keys.Length - 1] = key;
          object[] oldValues = this.values;
          this.values = new object[this.values.Length + 1];
          Array.Copy(oldValues, this.values, oldValues.Length);
          this.values[this.values.Length - 1] = value;
        }
      }
    }

    public virtual void Remove(int key)
    {
      int index = this.IndexOf(key);
      if (index == -1)
        return;
      this.flags.SetBit(key, false);
      // Removing the only entry leaves null arrays, the same state Clear produces.
      if (this.keys.Length == 1)
      {
        this.keys = null;
        this.values = null;
      }
      else
      {
        int[] oldKeys = this.keys;
        this.keys = new int[this.keys.Length - 1];
        // Copies the parts before and after index to close the gap: removing index 1 from {3,7,5}
        // copies {3}, then {5}, giving {3,5}.
        Array.Copy(oldKeys, 0, this.keys, 0, index);
        Array.Copy(oldKeys, index + 1, this.keys, index, oldKeys.Length - index - 1);
        object[] oldValues = this.values;
        this.values = new object[this.values.Length - 1];
        Array.Copy(oldValues, 0, this.values, 0, index);
        Array.Copy(oldValues, index + 1, this.values, index, oldValues.Length - index - 1);
      }
    }

    public bool IsEmpty()
    {
      if (this.keys != null)
        return this.keys.Length == 0;
      return true;
    }

    public bool ContainsKey(int key)
    {
      // Answers from the bit alone, without scanning the arrays.
      return this.flags.IsBitSet(key);
    }

    public int Count
    {
      get
      {
        if (this.keys != null)
          return this.keys.Length;
        return 0;
      }
    }

    public int[] Keys
    {
      get
      {
        return this.keys;
      }
      internal set
      {
        this.keys = value;
      }
    }

    public object[] Values
    {
      get
      {
        return this.values;
      }
      internal set
      {
        this.values = value;
      }
    }
  }
}

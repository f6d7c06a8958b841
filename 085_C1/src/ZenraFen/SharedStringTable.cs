/*
 * Keeps each distinct string once, in insertion order, with a hashtable mapping each string to its
 * index, while _total counts every Add including repeats. Save writes the total, the distinct
 * count and the strings, and Load reads the same layout back and rebuilds the map.
 */
using System;
using System.Collections;

namespace C1.ZenraFen
{
    internal class SharedStringTable : ArrayList
    {
        internal int _total;

        public override void Clear()
        {
            _total = 0;
            base.Clear();
            _ht.Clear();
        }
        public void Add(string value)
        {
            _total++;
            // Adding "a", "b", "a" stores a at 0 and b at 1, leaving Count 2 and _total 3.
            if (!_ht.Contains(value))
            {
               _ht.Add(value, Count);
               base.Add(value);
            }
        }

        public override int IndexOf(object value)
        {
            int res = (int)_ht[value];
            return res;
        }

        internal void Load(BiffReader br)
        {
            Clear();

            _total = br.ReadInt32();
            int count = br.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                string val = br.ReadString();
                _ht[val] = Count;
                base.Add(val);
            }
        }
        internal void Save(BiffWriter bw)
        {
            bw.Open(BiffCode.SST);
            bw.Write(_total);
            bw.Write(Count); //Excludes repeats
            for (int i = 0; i < Count; i++) bw.Write((string)this[i]);
            bw.Close();
        }

        Hashtable _ht = new Hashtable();

    }
}

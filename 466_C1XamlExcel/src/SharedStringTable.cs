/*
 * Stores each distinct string once, with the position of its first Add as its index, while Total
 * counts every Add call, duplicates included.
 */
namespace C1.Xaml.Excel
{
    using System.Collections.Generic;

    internal class SharedStringTable
    {
        internal int _total;
        C1XLBook _book;
        Dictionary<string, int> _ht;
        List<string> _list;

        SharedStringTable()
        {
            _ht = new Dictionary<string, int>();
            _list = new List<string>();
            _total = 0;
        }

        public SharedStringTable(C1XLBook book) : this()
        {
            _book = book;
        }

        public int Count 
        {
            get 
            {
                return _list.Count; 
            } 
        }

        public int Total 
        {
            get 
            {
                return _total; 
            } 
        }

        public string this[int index] 
        {
            get 
            {
                return _list[index]; 
            } 
        }

        public void Clear()
        {
            _total = 0;
            _list.Clear();
            _ht.Clear();
        }

        public void Add(string value)
        {
            _total++;
            if (!_ht.ContainsKey(value))
            {
                // Count is read before the list grows, so the index equals the list position:
                // after Add("a"), Add("b"), Add("a"), Count is 2, Total is 3 and IndexOf("a") is
                // 0.
                _ht.Add(value, Count);
                _list.Add(value);
            }
        }

        public int IndexOf(string value)
        {
            return _ht[value];
        }
    }
}

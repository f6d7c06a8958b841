/*
 * Hands out tab indices by control ID from fixed, non-overlapping blocks of 2041 values starting
 * at 100. SetControl reserves the next free block for a new ID, or rewinds an existing ID to its
 * block start. GetTabIndex returns consecutive indices from that block, or -1 when the ID has no
 * block or its block is used up.
 */
using System;
using System.Collections.Generic;

namespace C1.Web.UI.Controls.C1GridView
{
    class TabIndicesPool
    {

        //pool of tab indices
        //Ranges : 100 ~ 32767

        private Dictionary<string, TabIndexInfo> _indices;

        private short _holeIndex = 1;
        //StartIndex(N) = MinIndex + (N-1)*Range
        private const short MaxIndex = 32767;
        private const short MinIndex = 100;
        private const short Range = 2041;

//32767/2041 = 16(hole) ( 16 control)* 2041 <32767 
//100~32766


        public TabIndicesPool()
        {
            _indices = new Dictionary<string, TabIndexInfo>();
        }

        public void SetControl(string controlID)
        {
            if (_indices.ContainsKey(controlID))
            {
                TabIndexInfo info = _indices[controlID];
                info.Reset();
            }
            else
            {
                // Block N starts at MinIndex + (N−1)·Range and is granted while N·Range + 100 ≤
                // 32767. N therefore runs from 1 to 16, since 16·2041 + 100 = 32756. A seventeenth
                // ID gets no block, and its GetTabIndex returns -1.
                if (_holeIndex * Range + MinIndex <= MaxIndex)
                {
                    _indices.Add(controlID, new TabIndexInfo((short)(MinIndex + (_holeIndex - 1) * Range)));
                    _holeIndex ++;
                }
            }
        }

        public short GetTabIndex(string controlID)
        {
            if (_indices.ContainsKey(controlID))
            {
                TabIndexInfo info = _indices[controlID];
                return info.NextIndex;
            }

            return -1;
        }

        class TabIndexInfo
        {
            private short _startIndex;

            private short _currentIndex;

            public TabIndexInfo(short startIndex)
            {
                this._startIndex = startIndex;
                this.Reset();
            }
            public short NextIndex
            {
                get
                {
                    // _currentIndex runs from 0 to 2040, so a block yields its start through
                    // start+2040 and then -1 until Reset.
                    if (this._currentIndex < TabIndicesPool.Range)
                    {
                        return (short)(this._startIndex + this._currentIndex++);
                    }
                    
                    return -1;
                }
            }

            public void Reset()
            {
                this._currentIndex = 0;
            }

        }

    }
}

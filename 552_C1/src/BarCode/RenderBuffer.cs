/*
 * Collects an encoder's output as an ordered list of width-indexed bar items and caption items for
 * a renderer to lay out. Each AppendPattern method first checks that its whole string uses its
 * allowed characters, returning false with nothing added otherwise, then appends one item per
 * pattern character. Two pieces of state carry across calls: the alternating bar colour for the 93
 * and 412 patterns, and the guard-bar flag that marks new BarItems and drives caption placement.
 * Label characters gather in a StringBuilder and become a single CaptionItem when a guard bar
 * starts or RenderComplete runs.
 */
using System;
using System.Collections.Generic;
using Windows.UI;
using System.Text;
using System.Linq;

namespace C1.BarCode
{
    internal sealed class RenderBuffer : IBarcodeRenderBuffer
    {
        /// <summary>
        /// Ordered output exposed through Items; every append adds to the end.
        /// </summary>
        private readonly IList<BufferItem>  _itemBuffer = new List<BufferItem>();
        private readonly StringBuilder      _labelBuffer = new StringBuilder();
        /// <summary>
        /// Colour of the next bar from AppendPattern93; each call continues the alternation where
        /// the previous call stopped.
        /// </summary>
        private bool _93black = true;
        private bool _412black = true;
        /// <summary>
        /// Copied into every BarItem created while set; AppendPatternS2 and AppendPatternS4 do not
        /// read it.
        /// </summary>
        private bool _guardBar;

        #region IBarcodeRenderBuffer members

        #region Append patterns

        /// <summary>
        /// Characters '0' to '3' give white bars of width index 0 to 3, and '4' to '8' give black
        /// bars of width index 0 to 3, so "50" yields a black index-1 bar and then a white index-0
        /// bar.
        /// </summary>
        public bool AppendPattern505(string data505)
        {
            if (!data505.All(c => c >= '0' && c <= '8')) {
                return false;
            }
            var widths = new[] { 0, 1, 2, 3, 0, 0, 1, 2, 3 };
            AddBufferItems(data505.Select(ch => new BarItem(widths[ch - '0'], ch >= '4', _guardBar)));
            return true;
        }
        /// <summary>
        /// Takes a non-generic sequence and casts each element to BufferItem, so an element of any
        /// other type throws InvalidCastException inside the loop.
        /// </summary>
        private void AddBufferItems(System.Collections.IEnumerable items)
        {
            foreach (BufferItem item in items) {
                _itemBuffer.Add(item);
            }
        }

        /// <summary>
        /// Each '1' to '4' maps to width index 0 to 3, with colours alternating from _93black. An
        /// odd-length string flips the starting colour for the next call: "213" starting from black
        /// leaves the next bar white.
        /// </summary>
        public bool AppendPattern93(string data93)
        {
            if (!data93.All(c => c >= '1' && c <= '4')) {
                return false;
            }
            bool isBlack = _93black;
            foreach (char ch in data93) {
                var item = new BarItem(ch - '1', isBlack, _guardBar);
                _itemBuffer.Add(item);
                isBlack = !isBlack;
            }
            _93black = isBlack;
            return true;
        }

        /// <summary>
        /// Turning the flag on flushes pending label text as a CaptionItem before any guard items
        /// are appended; turning it off adds a CaptionStartItem marker. Repeating the current state
        /// does nothing, so there are no duplicate markers or extra flushes.
        /// </summary>
        public void GuardBar(bool startEnd)
        {
            if (_guardBar == startEnd) {
                return;
            }

            _guardBar = startEnd;
            if (startEnd) {
                this.FlushLabel();
            } else {
                _itemBuffer.Add(new CaptionStartItem());
            }
        }

        /// <summary>
        /// Restores only the 93 colour; _412black and _guardBar keep their values.
        /// </summary>
        public void Reset()
        {
            _93black = true;
        }

        /// <summary>
        /// Skips an empty buffer so no empty CaptionItem is added; clearing afterwards keeps the
        /// same text from being emitted twice.
        /// </summary>
        private void FlushLabel()
        {
            if (_labelBuffer.Length > 0) {

                _itemBuffer.Add(new CaptionItem(_labelBuffer.ToString()));
                _labelBuffer.Remove(0, _labelBuffer.Length);
            }
        }

        #endregion

        #region new methods

        /// <summary>
        /// A trailing '*' is stripped and marks the last remaining item as the stop item, which
        /// GetWidth sizes with widths[0] only. '1' gives a tall item and '0' a short one; an empty
        /// string or "*" alone adds nothing and returns true.
        /// </summary>
        public bool AppendPatternS2(string dataS2)
        {
            bool lastIsStop = dataS2.EndsWith("*");
            int len = dataS2.Length;
            if (lastIsStop) {
                dataS2 = dataS2.Substring(0, len - 1);
            }

            if (!dataS2.All(c => c == '0' || c == '1'))
                return false;

            for (int i = 0; i < dataS2.Length; i++) {
                bool isStop = (i == dataS2.Length - 1) ? true : false;
                _itemBuffer.Add(new BarItemS2(dataS2[i] == '1', lastIsStop & isStop));
            }

            return true;
        }

        /// <summary>
        /// Each character becomes a bar of width index 1, black for '1' and white for '0'.
        /// </summary>
        public bool AppendPatternS(string dataS)
        {
            if (!dataS.All(c => c == '0' || c == '1'))
                return false;

            AddBufferItems(dataS.Select(ch => new BarItem(1, ch == '1', _guardBar)));
            return true;
        }

        /// <param name="dataS4">本方法会修改dataS4的值</param>
        public bool AppendPatternS4(string dataS4)
        {
            // Handles a trailing '*' the same way as AppendPatternS2. Stripping it reassigns only
            // this local string, and the caller's string is unchanged; digits '0' to '3' become
            // BarItemS4 codes 0 to 3.
            bool lastIsStop = dataS4.EndsWith("*");
            int len = dataS4.Length;
            if (lastIsStop) {
                dataS4 = dataS4.Substring(0, len - 1);
            }

            // 非数字
            if (!dataS4.All(c => c >= '0' && c <= '3'))
                return false;

            for (int i = 0; i < dataS4.Length; i++) {
                bool isStop = (i == dataS4.Length - 1) ? true : false;
                _itemBuffer.Add(new BarItemS4(dataS4[i] - '0', lastIsStop & isStop));
            }

            return true;
        }

        /// <summary>
        /// Works like AppendPattern93, but digits '1' to '5' give width indices 0 to 4 and the
        /// colour is tracked separately in _412black.
        /// </summary>
        public bool AppendPattern412(string data412)
        {
            if (!data412.All(c => c >= '1' && c <= '5')) {
                return false;
            }
            bool isBlack = _412black;
            foreach (char ch in data412) {
                var item = new BarItem(ch - '1', isBlack, _guardBar, 5);
                _itemBuffer.Add(item);
                isBlack = !isBlack;
            }
            _412black = isBlack;
            return true;
        }

        #endregion

        /// <summary>
        /// Returns a lazy Where view over the live list rather than the list itself, so callers
        /// cannot cast it back to add items. Each enumeration sees the items appended up to that
        /// point.
        /// </summary>
        public IEnumerable<BufferItem> Items
        {
            get
            {
                return _itemBuffer.Where(_ => true);
            }
        }

        public void AppendLabel(char ch)
        {
            _labelBuffer.Append(ch);
        }

        /// <summary>
        /// Behaves like AppendLabel here; the separate entry point lets RenderBufferOmitLabel drop
        /// checksum characters on their own.
        /// </summary>
        public void AppendChecksumLabel(char ch)
        {
            this.AppendLabel(ch);
        }

        /// <summary>
        /// Flushes any label text gathered since the last guard-bar start so it is not lost.
        /// </summary>
        public void RenderComplete()
        {
            this.FlushLabel();
        }
        #endregion

        #region BufferItem class definitions

        /// <summary>
        /// GetWidth receives the renderer's width table, and each subclass chooses which entries it
        /// reads.
        /// </summary>
        public abstract class BufferItem
        {
            public abstract float GetWidth(float[] widths);
        }

        // 数据条
        const char BC412_MAX_WIDTH_CODE = '5'; // NOTE: '1'=0, '5'=4
        public class BarItem : BufferItem
        {
            const int DEFAULT_MAX_WIDTH = 4; // NOTE: 思路是用'1'-'1'这种计算索引的方式, 所以要保证最多只有5个模块宽(索引计算方式是: _)
            /// <summary>
            /// Index into the widths array given to GetWidth; the pattern methods produce 0 to 4,
            /// and nothing checks it against the array length here.
            /// </summary>
            private readonly int _widthIndex;

            public bool Black
            {
                get;
                private set;
            }

            public bool IsGuardbar
            {
                get;
                private set;
            }

            public BarItem(int widthIndex, bool isBlack, bool guardBar)
                : this(widthIndex, isBlack, guardBar, DEFAULT_MAX_WIDTH)
            {
            }
            public BarItem(int widthIndex, bool isBlack, bool guardBar, int maxWidth)
            {
                _widthIndex = widthIndex;
                this.Black = isBlack;
                this.IsGuardbar = guardBar;
            }
            public override float GetWidth(float[] widths)
            {
                return widths[_widthIndex];
            }

            public void ResetBlack()
            {
                this.Black = true;
            }
        }
        public class BarItemS2 : BufferItem
        {
            bool _isStop;
            public bool Tall
            {
                get;
                private set;
            }

            public BarItemS2(bool tall)
                : this(tall, false)
            {
            }

            public BarItemS2(bool tall, bool isStop)
            {
                this.Tall = tall;
                _isStop = isStop;
            }

            /// <summary>
            /// A stop item uses only widths[0]; any other item adds widths[1] as well.
            /// </summary>
            public override float GetWidth(float[] widths)
            {
                if (_isStop)
                    return widths[0];
                return widths[0] + widths[1];
            }
        }
        public class BarItemS4 : BufferItem
        {
            bool _isStop;
            public int Code
            {
                get;
                private set;
            }

            public BarItemS4(int code)
                : this(code, false)
            {
            }

            public BarItemS4(int code, bool isStop)
            {
                this.Code = code;
                _isStop = isStop;
            }

            /// <summary>
            /// A stop item takes widths[0], and every other item takes twice that.
            /// </summary>
            public override float GetWidth(float[] widths)
            {
                if (_isStop)
                    return widths[0];
                return 2 * widths[0];
            }
        }

        // 图题
        public class CaptionItem : BufferItem
        {
            public string Caption
            {
                get;
                private set;
            }

            public CaptionItem(string caption)
            {
                this.Caption = caption;
            }

            /// <summary>
            /// Captions add no width, so they do not shift bar positions.
            /// </summary>
            public override float GetWidth(float[] widths)
            {
                return 0f;
            }
        }

        // [实现细节]
        // 图题出现的先后顺序是不确定的，图题本身是个字符串(有长度), 而图题元素是不知道长度的
        // 所以图题要分两种item: CaptionStartItem和CaptionItem
        public class CaptionStartItem : BufferItem
        {
            public override float GetWidth(float[] widths)
            {
                return 0f;
            }
        }

        #endregion
    }
}

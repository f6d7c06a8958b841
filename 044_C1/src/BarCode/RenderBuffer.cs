/*
 * Collects barcode output as an ordered list of items that a renderer reads through Items: bars of
 * several pattern styles, caption text and caption-start markers. Each AppendPattern method checks
 * every character of its pattern string first and returns false without adding anything if one is
 * out of range. Label characters build up in a StringBuilder and become a CaptionItem only when
 * FlushLabel runs, from GuardBar(true) or RenderComplete. _guardBar and _93black persist between
 * calls, so the order of calls decides the guard flags and bar colours.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.BarCode
{
    internal sealed class RenderBuffer : IBarcodeRenderBuffer
    {
        private readonly IList<BufferItem> _itemBuffer = new List<BufferItem>();
        private readonly StringBuilder _labelBuffer = new StringBuilder();

        /// <summary>
        /// Characters '0'–'3' give white bars and '4'–'8' give black bars, with width indices
        /// 0,1,2,3 and 0,0,1,2,3. For example "52" adds a black bar of width index 0, then a white
        /// bar of width index 2.
        /// </summary>
        public bool AppendPattern505(string data505)
        {
            if (!data505.All(c => c >= '0' && c <= '8'))
                return false;

            var widths = new[] {0, 1, 2, 3, 0, 0, 1, 2, 3};
            AddBufferItems(data505.Select(ch => new BarItem(widths[ch - '0'], ch >= '4', _guardBar)));
            return true;
        }

        private void AddBufferItems(IEnumerable<BufferItem> items)
        {
            foreach (var item in items)
            {
                _itemBuffer.Add(item);
            }
        }

        /// <summary>
        /// Colour of the next bar in a 93 pattern. It carries over between calls so consecutive
        /// patterns keep alternating; only Reset sets it back to black.
        /// </summary>
        private bool _93black = true;

        /// <summary>
        /// For example "213" starting black adds black index 1, white index 0 and black index 2,
        /// and the next call then starts white.
        /// </summary>
        public bool AppendPattern93(string data93)
        {
            if (!data93.All(c => c >= '1' && c <= '4'))
                return false;

            bool black = _93black;

            foreach (char ch in data93)
            {
                var item = new BarItem(ch - '1', black, _guardBar);
                _itemBuffer.Add(item);
                black = !black;
            }

            _93black = black;
            return true;
        }

        private bool _guardBar;
        
        /// <summary>
        /// Acts only when the flag changes. Turning it on flushes pending label text before any
        /// guard bars are added; turning it off adds a CaptionStartItem marking where the following
        /// caption begins.
        /// </summary>
        public void GuardBar(bool startEnd)
        {
            if (_guardBar == startEnd)
                return;

            _guardBar = startEnd;
            if (startEnd)
            {
                FlushLabel();
            }
            else
            {
                _itemBuffer.Add(new CaptionStartItem());
            }
        }

        /// <summary>
        /// Restores only the 93 colour; items, pending label text and the guard flag are kept.
        /// </summary>
        public void Reset()
        {
            _93black = true;
        }

        private void FlushLabel()
        {
            if (_labelBuffer.Length > 0)
            {
                _itemBuffer.Add(new CaptionItem(_labelBuffer.ToString()));
                _labelBuffer.Remove(0, _labelBuffer.Length);
            }
        }   

        public bool AppendPatternS2(string dataS2)
        {
            if (!dataS2.All(c => c == '0' || c == '1'))
                return false;

            AddBufferItems(dataS2.Select(ch => new BarItemS2(ch == '1')));
            return true;
        }

        public bool AppendPatternS4(string dataS4)
        {
            if (!dataS4.All(c => c >= '0' && c <= '3'))
                return false;

            AddBufferItems(dataS4.Select(ch => new BarItemS4((ch - '0'))));
            return true;
        }

        public IEnumerable<BufferItem> Items
        {
            get
            {
                // The Where wrapper keeps callers from casting back to the list and editing it. It
                // is evaluated lazily, so items added later show up in a new enumeration.
                return _itemBuffer.Where(_ => true);
            }
        }

        public void AppendLabel(char ch)
        {
            _labelBuffer.Append(ch);
        }

        public void AppendChecksumLabel(char ch)
        {
            // Checksum characters go into the same pending label text as ordinary ones.
            AppendLabel(ch);
        }

        public void RenderComplete()
        {
            FlushLabel();
        }

        public abstract class BufferItem
        {
            /// <summary>
            /// The renderer supplies the widths table; each item type decides which entries it
            /// uses.
            /// </summary>
            public abstract float GetWidth(float[] widths);
        }

        public class BarItem : BufferItem
        {
            private readonly int _widthIndex;
            
            public bool Black { get; private set; }

            public bool IsGuardbar { get; private set; }

            public BarItem(int widthIndex, bool isBlack, bool guardBar)
            {
                _widthIndex = widthIndex;
                Black = isBlack;
                IsGuardbar = guardBar;
            }

            public override float GetWidth(float[] widths)
            {
                return widths[_widthIndex];
            }

            /// <summary>
            /// Makes the bar black no matter what colour it was created with.
            /// </summary>
            public void ResetBlack()
            {
                Black = true;
            }

        }

        public class BarItemS2 : BufferItem
        {
            public bool Tall
            {
                get; private set;
            }

            public BarItemS2(bool tall)
            {
                Tall = tall;
            }
            
            /// <summary>
            /// Spans the first two width entries combined.
            /// </summary>
            public override float GetWidth(float[] widths)
            {
                return widths[0] + widths[1];
            }
        }

        public class BarItemS4 : BufferItem
        {
            public int Code { get; private set; }

            public BarItemS4(int code)
            {
                Code = code;
            }

            /// <summary>
            /// Spans twice the first width entry.
            /// </summary>
            public override float GetWidth(float[] widths)
            {
                return 2 * widths[0];
            }
        }

        public class CaptionItem : BufferItem
        {
            public string Caption
            {
                get; private set;
            }

            public CaptionItem(string caption)
            {
                Caption = caption;
            }

            public override float GetWidth(float[] widths)
            {
                return 0;
            }
        }

        public class CaptionStartItem : BufferItem
        {
            public override float GetWidth(float[] widths)
            {
                return 0;
            }
        }
    }
}

/*
 * Holds the four padding widths of one DxElement and calls SetDirty on that element only when a
 * value actually changes. Read scales the values and swaps the horizontal sides for right-to-left
 * layout.
 */
using System;

namespace C1.Xaml.DxToolkit
{
    internal class DxPadding
    {
        private float _left;
        private float _top;
        private float _right;
        private float _bottom;
        /// <summary>
        /// Owner notified of every change; it is required, so the constructor rejects null.
        /// </summary>
        private DxElement _element;

        public DxPadding(DxElement element)
        {
            if (element == null) throw new ArgumentNullException("element");
            _element = element;
        }

        internal float Left
        {
            get { return _left; }
            set
            {
                // Equal assignments are skipped, so SetDirty fires only on real changes.
                if (_left != value)
                {
                    _left = value;
                    _element.SetDirty();
                }
            }
        }

        internal float Top
        {
            get { return _top; }
            set
            {

                if (_top != value)
                {
                    _top = value;
                    _element.SetDirty();
                }
            }
        }

        internal float Right
        {
            get { return _right; }
            set
            {

                if (_right != value)
                {
                    _right = value;
                    _element.SetDirty();
                }
            }
        }

        internal float Bottom
        {
            get { return _bottom; }
            set
            {

                if (_bottom != value)
                {
                    _bottom = value;
                    _element.SetDirty();
                }
            }
        }

        internal float Horizontal
        {
            // Total horizontal padding, e.g. left 4 and right 6 give 10; right-to-left has no
            // effect here.
            get { return _left + _right; }
        }

        internal float Vertical
        {
            get { return _top + _bottom; }
        }

        /// <summary>
        /// All three overloads assign every side and call SetDirty at most once, and only if at
        /// least one side differs.
        /// </summary>
        internal void Update(float all)
        {
            if (_left != all || _top != all || _right != all || _bottom != all)
            {
                _left = all;
                _top = all;
                _right = all;
                _bottom = all;
                _element.SetDirty();
            }
        }

        internal void Update(float leftRight, float topBottom)
        {
            if (_left != leftRight || _top != topBottom || _right != leftRight || _bottom != topBottom)
            {
                _left = leftRight;
                _top = topBottom;
                _right = leftRight;
                _bottom = topBottom;
                _element.SetDirty();
            }
        }

        internal void Update(float left, float top, float right, float bottom)
        {
            if (_left != left || _top != top || _right != right || _bottom != bottom)
            {
                _left = left;
                _top = top;
                _right = right;
                _bottom = bottom;
                _element.SetDirty();
            }
        }

        /// <summary>
        /// Scales each side by k; with rtl the stored left and right trade places. Example: left 2,
        /// right 5, k 1.5, rtl true gives left 7.5 and right 3.
        /// </summary>
        internal void Read(out float left, out float top, out float right, out float bottom, float k, bool rtl)
        {
            top = _top * k;
            bottom = _bottom * k;
            if (!rtl)
            {
                left = _left * k;
                right = _right * k;
            }
            else
            {
                left = _right * k;
                right = _left * k;
            }
        }
    }
}

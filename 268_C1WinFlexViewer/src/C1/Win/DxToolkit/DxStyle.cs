// Written from its caller (the pane's Style in C1FlexViewerPane.HelperTypes.cs; no Windows Forms part holds it), on the model of
// 422's UWP DxStyle (DxStyle.StyleAndValueKinds.cs): a style's tables of bitmaps and effects (made on first use with the host, kept,
// discarded with their reset actions) and of colours (a change runs the colour's update action); each change is
// reported, the changes made between BeginUpdate and EndUpdate once: the host control repaints.
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using D2DBitmap = C1.Util.DX.Direct2D.Bitmap;

namespace C1.Win.DxToolkit
{
    /// <summary>A style: tables of bitmaps, colours and effects that a subclass supplies and fills in Initialize.
    /// Attach gives it its host (the creators get it) and initializes it.</summary>
    internal abstract class DxStyle
    {
        private IDxHostControl _host;
        private bool _initialized;
        private int _updating;
        private bool _changed;

        /// <summary>Raised once per change or per batch of changes (BeginUpdate … EndUpdate).</summary>
        public event EventHandler Changed;

        internal IDxHostControl Host
        {
            get { return _host; }
        }

        /// <summary>Gives the style its host and, the first time, fills it (Initialize).</summary>
        internal void Attach(IDxHostControl host)
        {
            _host = host;
            if (!_initialized)
            {
                _initialized = true;
                BeginUpdate();
                try
                {
                    Initialize();
                }
                finally
                {
                    _changed = false;
                    EndUpdate();
                }
            }
        }

        protected abstract void Initialize();

        /// <summary>Starts a batch of changes (calls nest).</summary>
        public void BeginUpdate()
        {
            if (_updating == 0)
                _changed = false;
            _updating++;
        }

        /// <summary>Ends a batch: the outermost end reports the batch's changes once.</summary>
        public void EndUpdate()
        {
            if (_updating == 0)
                return;
            if (--_updating == 0 && _changed)
            {
                _changed = false;
                Report();
            }
        }

        internal void NotifyStyleChanged()
        {
            if (_updating > 0)
                _changed = true;
            else
                Report();
        }

        private void Report()
        {
            EventHandler h = Changed;
            if (h != null)
                h(this, EventArgs.Empty);
            System.Windows.Forms.Control c = _host as System.Windows.Forms.Control;
            if (c != null && !c.IsDisposed)
                c.Invalidate();
        }

        /// <summary>Releases the bitmaps and effects made with the device (made again on next use).</summary>
        internal void DiscardDeviceResources()
        {
            Effects e = GetEffects();
            if (e != null)
                e.DiscardAll();
            Bitmaps b = GetBitmaps();
            if (b != null)
                b.DiscardAll();
        }

        internal virtual Bitmaps GetBitmaps()
        {
            return null;
        }

        internal virtual Colors GetColors()
        {
            return null;
        }

        internal virtual Effects GetEffects()
        {
            return null;
        }

        /// <summary>Bitmaps made on first use by their creators and kept; Discard drops them (reset action run).
        /// </summary>
        internal class Bitmaps : Cache<D2DBitmap>
        {
            internal Bitmaps(DxStyle style, int count)
                : base(style, count)
            {
            }
        }

        /// <summary>Effects made on first use by their creators and kept; Discard drops them (reset action run).
        /// </summary>
        internal class Effects : Cache<IEffect>
        {
            internal Effects(DxStyle style, int count)
                : base(style, count)
            {
            }
        }

        internal abstract class Cache<T> where T : class
        {
            private readonly DxStyle _style;
            private readonly Func<IDxHostControl, DxStyle, T>[] _creators;
            private readonly Action<DxStyle>[] _resetActions;
            private readonly T[] _items;

            internal Cache(DxStyle style, int count)
            {
                _style = style;
                _creators = new Func<IDxHostControl, DxStyle, T>[count];
                _resetActions = new Action<DxStyle>[count];
                _items = new T[count];
            }

            /// <summary>Sets the slot's creator (a kept item of the old one is discarded).</summary>
            public void SetCreator(int index, Func<IDxHostControl, DxStyle, T> creator)
            {
                _creators[index] = creator;
                Discard(index);
            }

            /// <summary>What to do when the slot's item is discarded (such as discarding what was made from it).
            /// </summary>
            public void SetResetAction(int index, Action<DxStyle> resetAction)
            {
                _resetActions[index] = resetAction;
            }

            /// <summary>The slot's item, made with the host on first use (null without a creator).</summary>
            public T this[int index]
            {
                get
                {
                    T item = _items[index];
                    if (item == null)
                    {
                        Func<IDxHostControl, DxStyle, T> creator = _creators[index];
                        if (creator != null)
                        {
                            item = creator(_style._host, _style);
                            _items[index] = item;
                        }
                    }
                    return item;
                }
            }

            /// <summary>Drops the slots' items (disposed), runs their reset actions, reports one change.</summary>
            public void Discard(params int[] indices)
            {
                _style.BeginUpdate();
                try
                {
                    for (int i = indices.Length - 1; i >= 0; i--)
                    {
                        int index = indices[i];
                        T item = _items[index];
                        if (item != null)
                        {
                            _items[index] = null;
                            IDisposable d = item as IDisposable;
                            if (d != null)
                                d.Dispose();
                            Action<DxStyle> reset = _resetActions[index];
                            if (reset != null)
                                reset(_style);
                            _style.NotifyStyleChanged();
                        }
                    }
                }
                finally
                {
                    _style.EndUpdate();
                }
            }

            /// <summary>Drops every item without reports or reset actions.</summary>
            public void DiscardAll()
            {
                for (int i = _items.Length - 1; i >= 0; i--)
                {
                    T item = _items[i];
                    if (item != null)
                    {
                        _items[i] = null;
                        IDisposable d = item as IDisposable;
                        if (d != null)
                            d.Dispose();
                    }
                }
            }
        }

        /// <summary>Colour values; setting a different one runs its update action and reports a change.</summary>
        internal class Colors
        {
            private readonly DxStyle _style;
            private readonly Action<DxStyle>[] _updateActions;
            private readonly ColorF[] _colors;

            internal Colors(DxStyle style, int count)
            {
                _style = style;
                _updateActions = new Action<DxStyle>[count];
                _colors = new ColorF[count];
            }

            public void SetUpdateAction(int index, Action<DxStyle> updateAction)
            {
                _updateActions[index] = updateAction;
            }

            public ColorF this[int index]
            {
                get { return _colors[index]; }
                set
                {
                    if (_colors[index] != value)
                    {
                        _style.BeginUpdate();
                        try
                        {
                            _colors[index] = value;
                            Action<DxStyle> update = _updateActions[index];
                            if (update != null)
                                update(_style);
                            _style.NotifyStyleChanged();
                        }
                        finally
                        {
                            _style.EndUpdate();
                        }
                    }
                }
            }
        }
    }
}

/*
 * Base for a style that keeps its values in typed tables addressed by index: bitmaps, brushes,
 * colors, effects, flags, floats, fonts, integers, strings and time spans. A derived style builds
 * these tables in Initialize and exposes them through the Get accessors. When a table item
 * changes, the table calls NotifyStyleChanged. That method raises Changed, then either forwards a
 * change action to the owning style set at once, or, between BeginUpdate and EndUpdate, keeps only
 * the largest action and forwards it once at the outermost EndUpdate. Resource tables create their
 * objects lazily from per-index creator functions, cache them and dispose them on Discard, while
 * value tables store plain values and may run an update action when one changes.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using System;
using System.Collections;

namespace C1.Xaml.DxToolkit
{
    internal abstract class DxStyle
    {
        /// <summary>
        /// Stays null until the style is attached to a set. While it is null, item changes raise no
        /// events and send no notifications.
        /// </summary>
        private DxStyleSet _styleSet;
        private DxHost _host;
        /// <summary>
        /// The largest change action recorded during the current update batch.
        /// </summary>
        private DxStyleChangeAction _lastAction;
        /// <summary>
        /// How deeply BeginUpdate calls are nested; zero means no batch is open.
        /// </summary>
        private int _updating;

        #region Properties

        internal DxStyleSet StyleSet
        {
            get { return _styleSet; }
            set
            {
                // A style can be attached only once. Later assignments, and any assignment of
                // null, are ignored.
                if (_styleSet == null && value != null)
                {
                    // The host is stored before Initialize so creators can receive it, but
                    // _styleSet is set only afterwards, so values set during Initialize send no
                    // notifications.
                    _host = value.Host;
                    Initialize();
                    _styleSet = value;
                }
            }
        }

        #endregion Properties

        #region Events

        public event EventHandler<DxStyleChangedEventArgs> Changed;

        protected virtual void OnChanged(DxStyleChangedEventArgs ea)
        {
            Changed?.Invoke(this, ea);
        }

        #endregion Events

        #region Methods

        public void BeginUpdate()
        {
            // Only the outermost BeginUpdate resets the recorded action, so nested batches share
            // one result.
            if (_updating == 0)
            {
                _lastAction = DxStyleChangeAction.None;
            }
            _updating++;
        }

        public void EndUpdate()
        {
            // An inner EndUpdate only leaves one level of nesting.
            if (_updating > 1)
            {
                _updating--;
                return;
            }
            // An EndUpdate with no matching BeginUpdate does nothing.
            if (_updating == 0)
            {
                return;
            }
            _updating = 0;
            // The outermost EndUpdate sends one notification carrying the largest action. It is
            // sent even when nothing changed, in which case the action is None, and it is skipped
            // when the style has no set.
            _styleSet?.NotifyChanged(_lastAction);
        }

        internal void NotifyStyleChanged(DxStyleItemType itemType, int itemIndex, DxStyleChangeAction action)
        {
            if (_styleSet != null)
            {
                DxStyleChangedEventArgs ea = new DxStyleChangedEventArgs(itemType, itemIndex);
                ea.ChangeAction = action;
                OnChanged(ea);
                // A Changed handler may change ChangeAction, and the value read back here is the
                // one used.
                action = ea.ChangeAction;
                // Outside a batch the action goes straight to the set. Inside a batch only the
                // larger action, by enum order, is kept; for example, two changes in one batch
                // leave whichever of their two actions compares higher.
                if (_updating == 0)
                {
                    _styleSet.NotifyChanged(action);
                }
                else if (_lastAction < action)
                {
                    _lastAction = action;
                }
            }
        }
        
        /// <summary>
        /// Runs once, when the style is first attached to a set and before that set is stored.
        /// Derived styles create their tables and creators here.
        /// </summary>
        protected abstract void Initialize();

        internal void DiscardDeviceIndependentResources()
        {
            // Fonts are the only device-independent resources handled here.
            GetFonts()?.DiscardAll();
        }

        internal void DiscardDeviceResources()
        {
            // Effects, brushes and bitmaps are device resources. DiscardAll disposes them without
            // running reset actions or sending change notifications.
            GetEffects()?.DiscardAll();
            GetBrushes()?.DiscardAll();
            GetBitmaps()?.DiscardAll();
        }

        /// <summary>
        /// Each Get accessor returns null when the style has no table of that kind, so callers use
        /// null-conditional calls.
        /// </summary>
        internal virtual DxStyle.Bitmaps GetBitmaps()
        {
            return null;
        }

        internal virtual DxStyle.Brushes GetBrushes()
        {
            return null;
        }

        internal virtual DxStyle.Colors GetColors()
        {
            return null;
        }

        internal virtual DxStyle.Effects GetEffects()
        {
            return null;
        }

        internal virtual DxStyle.Flags GetFlags()
        {
            return null;
        }

        internal virtual DxStyle.Floats GetFloats()
        {
            return null;
        }

        internal virtual DxStyle.Fonts GetFonts()
        {
            return null;
        }

        internal virtual DxStyle.Integers GetIntegers()
        {
            return null;
        }

        internal virtual DxStyle.Strings GetStrings()
        {
            return null;
        }

        internal virtual DxStyle.TimeSpans GetTimeSpans()
        {
            return null;
        }

        #endregion Methods

        #region Classes

        /// <summary>
        /// Lazily created bitmaps, kept in parallel arrays of the size given; an index outside that
        /// size throws. Each slot has a creator, an optional reset action and a change action that
        /// defaults to Invalidate.
        /// </summary>
        internal class Bitmaps
        {
            private DxStyle _style;
            private Func<DxHost, DxStyle, Bitmap>[] _creators;
            private Action<DxStyle>[] _resetActions;
            private DxStyleChangeAction[] _changeActions;
            private Bitmap[] _bitmaps;

            internal Bitmaps(DxStyle style, int count)
            {
                _style = style;
                _creators = new Func<DxHost, DxStyle, Bitmap>[count];
                _resetActions = new Action<DxStyle>[count];
                _changeActions = new DxStyleChangeAction[count];
                for (int i = 0; i < count; i++)
                {
                    _changeActions[i] = DxStyleChangeAction.Invalidate;
                }
                _bitmaps = new Bitmap[count];
            }

            public void SetCreator(int index, Func<DxHost, DxStyle, Bitmap> creator)
            {
                // Replacing a creator discards any cached bitmap, so the next read builds one with
                // the new creator.
                _creators[index] = creator;
                Discard(index);
            }

            public void SetResetAction(int index, Action<DxStyle> resetAction)
            {
                _resetActions[index] = resetAction;
            }

            public void SetChangeAction(int index, DxStyleChangeAction changeAction)
            {
                _changeActions[index] = changeAction;
            }

            public Bitmap this[int index]
            {
                get
                {
                    Bitmap bitmap = _bitmaps[index];
                    // A bitmap is created and cached on first read. With no creator, or a creator
                    // that returns null, nothing is cached and null is returned.
                    if (bitmap == null)
                    {
                        Func<DxHost, DxStyle, Bitmap> creator = _creators[index];
                        if (creator != null)
                        {
                            bitmap = creator(_style._host, _style);
                            _bitmaps[index] = bitmap;
                        }
                    }
                    return bitmap;
                }
            }

            public void Discard(params int[] indices)
            {
                // Discarding several indices in one call produces a single set notification.
                _style.BeginUpdate();
                for (int i = indices.Length - 1; i >= 0; i--)
                {
                    int index = indices[i];
                    Bitmap bitmap = _bitmaps[index];
                    if (bitmap != null)
                    {
                        // The slot is emptied before the reset action and notification run, so
                        // anything they read through the indexer gets a newly created bitmap, not
                        // the disposed one.
                        _bitmaps[index] = null;
                        bitmap.Dispose();
                        _resetActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.Bitmap, index, _changeActions[index]);
                    }
                }
                _style.EndUpdate();
            }

            public void DiscardAll()
            {
                // Discards every bitmap without running reset actions or notifying, unlike
                // Discard.
                for (int i = _bitmaps.Length - 1; i >= 0; i--)
                {
                    Bitmap bitmap = _bitmaps[i];
                    if (bitmap != null)
                    {
                        _bitmaps[i] = null;
                        bitmap.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Works like Bitmaps, except that every discarded brush reports Invalidate and there is no
        /// per-index change action.
        /// </summary>
        internal class Brushes
        {
            private DxStyle _style;
            private Func<DxHost, DxStyle, Brush>[] _creators;
            private Action<DxStyle>[] _resetActions;
            private Brush[] _brushes;

            internal Brushes(DxStyle style, int count)
            {
                _style = style;
                _creators = new Func<DxHost, DxStyle, Brush>[count];
                _resetActions = new Action<DxStyle>[count];
                _brushes = new Brush[count];
            }

            public void SetCreator(int index, Func<DxHost, DxStyle, Brush> creator)
            {
                _creators[index] = creator;
                Discard(index);
            }

            public void SetResetAction(int index, Action<DxStyle> resetAction)
            {
                _resetActions[index] = resetAction;
            }

            public Brush this[int index]
            {
                get
                {
                    Brush brush = _brushes[index];
                    if (brush == null)
                    {
                        Func<DxHost, DxStyle, Brush> creator = _creators[index];
                        if (creator != null)
                        {
                            brush = creator(_style._host, _style);
                            _brushes[index] = brush;
                        }
                    }
                    return brush;
                }
            }

            public void Discard(params int[] indices)
            {
                _style.BeginUpdate();
                for (int i = indices.Length - 1; i >= 0; i--)
                {
                    int index = indices[i];
                    Brush brush = _brushes[index];
                    if (brush != null)
                    {
                        _brushes[index] = null;
                        brush.Dispose();
                        _resetActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.Brush, index, DxStyleChangeAction.Invalidate);
                    }
                }
                _style.EndUpdate();
            }

            public void DiscardAll()
            {
                for (int i = _brushes.Length - 1; i >= 0; i--)
                {
                    Brush brush = _brushes[i];
                    if (brush != null)
                    {
                        _brushes[i] = null;
                        brush.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Plain color values with an optional update action per index; every change reports
        /// Invalidate.
        /// </summary>
        internal class Colors
        {
            private DxStyle _style;
            private Action<DxStyle>[] _updateActions;
            private ColorF[] _colors;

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
                get
                {
                    return _colors[index];
                }
                set
                {
                    // Writing an equal color does nothing.
                    if (_colors[index] != value)
                    {
                        // The batch merges any changes that the update action makes into one
                        // notification.
                        _style.BeginUpdate();
                        _colors[index] = value;
                        // The update action runs after the store, so it sees the new color.
                        _updateActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.Color, index, DxStyleChangeAction.Invalidate);
                        _style.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Works like Bitmaps for effects, with Invalidate as the default change action.
        /// </summary>
        internal class Effects
        {
            private DxStyle _style;
            private Func<DxHost, DxStyle, IDxEffect>[] _creators;
            private Action<DxStyle>[] _resetActions;
            private DxStyleChangeAction[] _changeActions;
            private IDxEffect[] _effects;

            internal Effects(DxStyle style, int count)
            {
                _style = style;
                _creators = new Func<DxHost, DxStyle, IDxEffect>[count];
                _resetActions = new Action<DxStyle>[count];
                _changeActions = new DxStyleChangeAction[count];
                for (int i = 0; i < count; i++)
                {
                    _changeActions[i] = DxStyleChangeAction.Invalidate;
                }
                _effects = new IDxEffect[count];
            }

            public void SetCreator(int index, Func<DxHost, DxStyle, IDxEffect> creator)
            {
                _creators[index] = creator;
                Discard(index);
            }

            public void SetResetAction(int index, Action<DxStyle> resetAction)
            {
                _resetActions[index] = resetAction;
            }

            public void SetChangeAction(int index, DxStyleChangeAction changeAction)
            {
                _changeActions[index] = changeAction;
            }

            public IDxEffect this[int index]
            {
                get
                {
                    IDxEffect effect = _effects[index];
                    if (effect == null)
                    {
                        Func<DxHost, DxStyle, IDxEffect> creator = _creators[index];
                        if (creator != null)
                        {
                            effect = creator(_style._host, _style);
                            _effects[index] = effect;
                        }
                    }
                    return effect;
                }
            }

            public void Discard(params int[] indices)
            {
                _style.BeginUpdate();
                for (int i = indices.Length - 1; i >= 0; i--)
                {
                    int index = indices[i];
                    IDxEffect effect = _effects[index];
                    if (effect != null)
                    {
                        _effects[index] = null;
                        effect.Dispose();
                        _resetActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.Effect, index, _changeActions[index]);
                    }
                }
                _style.EndUpdate();
            }

            public void DiscardAll()
            {
                for (int i = _effects.Length - 1; i >= 0; i--)
                {
                    IDxEffect effect = _effects[i];
                    if (effect != null)
                    {
                        _effects[i] = null;
                        effect.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Boolean values held in a BitArray, so all flags start false. A change reports SetDirty
        /// unless its index is set to another action.
        /// </summary>
        internal class Flags
        {
            private DxStyle _style;
            private Action<DxStyle>[] _updateActions;
            private DxStyleChangeAction[] _changeActions;
            private BitArray _flags;

            internal Flags(DxStyle style, int count)
            {
                _style = style;
                _updateActions = new Action<DxStyle>[count];
                _changeActions = new DxStyleChangeAction[count];
                for (int i = 0; i < count; i++)
                {
                    _changeActions[i] = DxStyleChangeAction.SetDirty;
                }
                _flags = new BitArray(count);
            }

            public void SetUpdateAction(int index, Action<DxStyle> updateAction)
            {
                _updateActions[index] = updateAction;
            }

            public void SetChangeAction(int index, DxStyleChangeAction changeAction)
            {
                _changeActions[index] = changeAction;
            }

            public bool this[int index]
            {
                get
                {
                    return _flags[index];
                }
                set
                {
                    if (_flags[index] != value)
                    {
                        _style.BeginUpdate();
                        _flags[index] = value;
                        _updateActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.Flag, index, _changeActions[index]);
                        _style.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Float values compared exactly, so any difference in value counts as a change. The
        /// default change action is SetDirty.
        /// </summary>
        internal class Floats
        {
            private DxStyle _style;
            private Action<DxStyle>[] _updateActions;
            private DxStyleChangeAction[] _changeActions;
            private float[] _floats;
            
            internal Floats(DxStyle style, int count)
            {
                _style = style;
                _updateActions = new Action<DxStyle>[count];
                _changeActions = new DxStyleChangeAction[count];
                for (int i = 0; i < count; i++)
                {
                    _changeActions[i] = DxStyleChangeAction.SetDirty;
                }
                _floats = new float[count];
            }

            public void SetUpdateAction(int index, Action<DxStyle> updateAction)
            {
                _updateActions[index] = updateAction;
            }

            public void SetChangeAction(int index, DxStyleChangeAction changeAction)
            {
                _changeActions[index] = changeAction;
            }

            public float this[int index]
            {
                get
                {
                    return _floats[index];
                }
                set
                {
                    if (_floats[index] != value)
                    {
                        _style.BeginUpdate();
                        _floats[index] = value;
                        _updateActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.Float, index, _changeActions[index]);
                        _style.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Lazily created text formats. These are the only resources dropped by
        /// DiscardDeviceIndependentResources, and their default change action is SetDirty.
        /// </summary>
        internal class Fonts
        {
            private DxStyle _style;
            private Func<DxHost, DxStyle, TextFormat>[] _creators;
            private Action<DxStyle>[] _resetActions;
            private DxStyleChangeAction[] _changeActions;
            private TextFormat[] _fonts;

            internal Fonts(DxStyle style, int count)
            {
                _style = style;
                _creators = new Func<DxHost, DxStyle, TextFormat>[count];
                _resetActions = new Action<DxStyle>[count];
                _changeActions = new DxStyleChangeAction[count];
                for (int i = 0; i < count; i++)
                {
                    _changeActions[i] = DxStyleChangeAction.SetDirty;
                }
                _fonts = new TextFormat[count];
            }

            public void SetCreator(int index, Func<DxHost, DxStyle, TextFormat> creator)
            {
                _creators[index] = creator;
                Discard(index);
            }

            public void SetResetAction(int index, Action<DxStyle> resetAction)
            {
                _resetActions[index] = resetAction;
            }

            public void SetChangeAction(int index, DxStyleChangeAction changeAction)
            {
                _changeActions[index] = changeAction;
            }

            public TextFormat this[int index]
            {
                get
                {
                    TextFormat font = _fonts[index];
                    if (font == null)
                    {
                        Func<DxHost, DxStyle, TextFormat> creator = _creators[index];
                        if (creator != null)
                        {
                            font = creator(_style._host, _style);
                            _fonts[index] = font;
                        }
                    }
                    return font;
                }
            }

            public void Discard(params int[] indices)
            {
                _style.BeginUpdate();
                for (int i = indices.Length - 1; i >= 0; i--)
                {
                    int index = indices[i];
                    TextFormat font = _fonts[index];
                    if (font != null)
                    {
                        _fonts[index] = null;
                        font.Dispose();
                        _resetActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.Font, index, _changeActions[index]);
                    }
                }
                _style.EndUpdate();
            }

            public void DiscardAll()
            {
                for (int i = _fonts.Length - 1; i >= 0; i--)
                {
                    TextFormat font = _fonts[i];
                    if (font != null)
                    {
                        _fonts[i] = null;
                        font.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Integer values whose default change action is SetDirty.
        /// </summary>
        internal class Integers
        {
            private DxStyle _style;
            private Action<DxStyle>[] _updateActions;
            private DxStyleChangeAction[] _changeActions;
            private int[] _nums;

            internal Integers(DxStyle style, int count)
            {
                _style = style;
                _updateActions = new Action<DxStyle>[count];
                _changeActions = new DxStyleChangeAction[count];
                for (int i = 0; i < count; i++)
                {
                    _changeActions[i] = DxStyleChangeAction.SetDirty;
                }
                _nums = new int[count];
            }

            public void SetUpdateAction(int index, Action<DxStyle> updateAction)
            {
                _updateActions[index] = updateAction;
            }

            public void SetChangeAction(int index, DxStyleChangeAction changeAction)
            {
                _changeActions[index] = changeAction;
            }

            public int this[int index]
            {
                get
                {
                    return _nums[index];
                }
                set
                {
                    if (_nums[index] != value)
                    {
                        _style.BeginUpdate();
                        _nums[index] = value;
                        _updateActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.Integer, index, _changeActions[index]);
                        _style.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// String values compared by content with the string inequality operator; null is a valid
        /// value. Changes always report None.
        /// </summary>
        internal class Strings
        {
            private DxStyle _style;
            private Action<DxStyle>[] _updateActions;
            private string[] _strings;

            internal Strings(DxStyle style, int count)
            {
                _style = style;
                _updateActions = new Action<DxStyle>[count];
                _strings = new string[count];
            }

            public void SetUpdateAction(int index, Action<DxStyle> updateAction)
            {
                _updateActions[index] = updateAction;
            }

            public string this[int index]
            {
                get
                {
                    return _strings[index];
                }
                set
                {
                    if (_strings[index] != value)
                    {
                        _style.BeginUpdate();
                        _strings[index] = value;
                        _updateActions[index]?.Invoke(_style);
                        _style.NotifyStyleChanged(DxStyleItemType.String, index, DxStyleChangeAction.None);
                        _style.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Time span values with no update actions and no batch of their own. When no batch is
        /// open, a change is forwarded at once with None.
        /// </summary>
        internal class TimeSpans
        {
            private DxStyle _style;
            private TimeSpan[] _intervals;

            internal TimeSpans(DxStyle style, int count)
            {
                _style = style;
                _intervals = new TimeSpan[count];
            }

            public TimeSpan this[int index]
            {
                get
                {
                    return _intervals[index];
                }
                set
                {
                    if (_intervals[index] != value)
                    {
                        _intervals[index] = value;
                        _style.NotifyStyleChanged(DxStyleItemType.TimeSpan, index, DxStyleChangeAction.None);
                    }
                }
            }
        }

        #endregion Classes
    }
}

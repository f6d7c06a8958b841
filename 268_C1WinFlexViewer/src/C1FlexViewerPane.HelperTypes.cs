using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;
using C1.Win.DxToolkit;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using C1.Win.FlexViewer.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.FlexViewer
{
    public partial class C1FlexViewerPane : DxControl, 
        ISupportInitialize, IC1HighlightingManager, INotifyPropertyChanged
        ,C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Called when thread pool worker thread is freed and ready to do a next job.
        /// </summary>
        protected override bool OnDoWork()
        {
            // Runs on a pool worker thread. Takes one queued thumbnail per call and returns false
            // once the queue is empty, which ends the worker.
            ThumbElement snap = null;
            lock (_extraSync)
            {
                if (_thumbsToDraw.Count > 0)
                {
                    // The queue is shared with other threads, so it is only read under _extraSync.
                    // The lock is released before drawing so producers are not held up while an
                    // image renders.
                    snap = _thumbsToDraw.Dequeue();
                }
            }
            // An empty queue leaves snap null. Nothing is drawn and the worker stops.
            if (snap == null)
            {
                return false; //exit thread
            }
            // Created on the worker thread, on first use after each worker start, because
            // OnRunWorkerCompleted disposes and clears it. It is built on the host's extra device
            // and factories rather than the GUI ones.
            if (_thumbExtraGraphics == null) //lazy initialization
            {
                var hc = (IDxHostControl)this;
                _thumbExtraGraphics = new C1DXGraphics(null, hc.D2DExtraDevice, hc.D2DExtraFactory, hc.WICFactory, (C1.Util.DX.DirectWrite.Factory)hc.DWFactory);
            }

            // Drawn outside the lock, so only the dequeue and the index removal are serialized.
            snap.PagePreview.UpdateThumbImage();

            lock (_extraSync)
            {
                // The page index is removed only after its image is updated, under the same lock
                // as the queue.
                _thumbIndices.Remove(snap.PageHolder.PageIndex);
            }
            // Set once per finished thumbnail rather than invalidating here, so the panel is
            // repainted after the work is done instead of from the worker thread.
            _invalidateThumbPanel = true; //in order to perform invalidation only once after actual work done

            return true;
        }

        /// <summary>
        /// Called when thread pool worker thread is terminated (to realese all resources).
        /// Resources must be created in the constructor of this object and when shared resource is already created (i.e. IDxHostControl.D2DExtraDevice is not null).
        /// Always called from GUI/creation thread (i.e. thread where this host is created).
        /// </summary>
        protected override void OnRunWorkerCompleted()
        {
            // Setting the field to null makes the next OnDoWork create fresh graphics. It also
            // makes a second completion call a no-op.
            if (_thumbExtraGraphics != null)
            {
                _thumbExtraGraphics.Dispose();
                _thumbExtraGraphics = null;
            }
        }

        /// <summary>
        /// Provides a using-block style for indicating Busy state.
        /// </summary>
        public class BusySection:IDisposable
        {
            private C1FlexViewerPane _pane;

            /// <summary>
            /// Creates a new section.
            /// </summary>
            /// <param name="pane"></param>
            public BusySection(C1FlexViewerPane pane)
            {
                // Busy is set before the pane is stored. A null pane throws here, before any state
                // is kept.
                pane.Busy = true;
                _pane = pane;
            }

            /// <summary>
            /// Ends the section.
            /// </summary>
            public void Dispose()
            {
                // Always sets Busy to false rather than restoring an earlier value. With nested
                // sections, the first Dispose ends the busy state.
                _pane.Busy = false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class DocumentTypeConverter : TypeConverter
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool IsValid(ITypeDescriptorContext context, object o)
            {
                // Only document sources count as valid. GetStandardValues relies on this to filter
                // the container's components.
                return o is C1.Win.BeldaTor.BeldaTorSource;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type type)
            {
                if (type == typeof(string))
                    return true;
                return base.CanConvertFrom(context, type);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool CanConvertTo(ITypeDescriptorContext context, System.Type type)
            {
                if (type == typeof(string))
                    return true;
                return base.CanConvertTo(context, type);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object o)
            {
                if (o.GetType() == typeof(string))
                {
                    string name = (string)o;

                    // The localized "none" text maps back to null, mirroring ConvertTo. Comparison
                    // is exact and case-sensitive.
                    if (name == Strings.DesignTime.None)
                        return null;

                    //look for the component with specific name, if not found, return null
                    foreach (System.ComponentModel.IComponent comp in context.Container.Components)
                    {
                        // Matches any sited component in the container by name, not only document
                        // sources. Unsited components are skipped.
                        if (comp.Site != null && comp.Site.Name == name)
                            return comp;
                    }
                    // An unknown name yields null, the same result as choosing "none".
                    return null;
                }
                return base.ConvertFrom(context, culture, o);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object o, System.Type type)
            {
                if (type == typeof(string))
                {
                    // Null and non-Component values both display as the "none" text, so they
                    // convert back to null.
                    if (o == null)
                        return Strings.DesignTime.None;

                    System.ComponentModel.Component comp = o as System.ComponentModel.Component;
                    if (comp == null)
                        return Strings.DesignTime.None;

                    // A component without a site has no name to show and displays as "unknown".
                    // That text is not recognized by ConvertFrom.
                    if (comp.Site != null)
                    {
                        return comp.Site.Name;
                    }
                    return Strings.DesignTime.Unknown;
                }
                else
                {
                    return base.ConvertTo(context, culture, o, type);
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                ArrayList objects = new ArrayList();
                // Null goes first so the list always offers "none". Without a context or
                // container, that is the only entry.
                objects.Add(null);

                if (context == null)
                    return new System.ComponentModel.TypeConverter.StandardValuesCollection(objects);

                IContainer ds = context.Container;
                if (ds == null)
                    return new System.ComponentModel.TypeConverter.StandardValuesCollection(objects);

                foreach (object o in ds.Components)
                {
                    // Components are listed in container order, filtered through IsValid.
                    if (IsValid(context, o))
                        objects.Add(o);
                }
                return new System.ComponentModel.TypeConverter.StandardValuesCollection(objects);
            }

            /// <summary>
            /// Exclusive: the property grid accepts only values from GetStandardValues, which are
            /// limited to the control's own container.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                //We limit the bindingsources to the same Container as the control is in
                return true;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
        }

        #region Control scope

        internal class Style : DxStyle
        {
            private const int CachedProperty = unchecked((int)0x80000006);

            private static int _bitmapCount;
            private static int _colorCount;
            private static int _effectCount;
            private Bitmaps _bitmaps;
            private Colors _colors;
            private Effects _effects;

            /// <summary>
            /// The static constructor has already set the counts, so each store is sized to the
            /// number of members in its enum.
            /// </summary>
            public Style()
            {
                _bitmaps = new Bitmaps(this, _bitmapCount);
                _colors = new Colors(this, _colorCount);
                _effects = new Effects(this, _effectCount);
            }

            public C1.Util.DX.Direct2D.Bitmap this[StyleBitmap styleBitmap]
            {
                // Indexes use the enum value directly. Each enum's members must stay contiguous
                // from zero and below the count taken from Enum.GetNames.
                get { return _bitmaps[(int)styleBitmap]; }
            }
            public ColorF this[StyleColor styleColor]
            {
                get { return _colors[(int)styleColor]; }
                set { _colors[(int)styleColor] = value; }
            }

            /// <summary>
            /// Gets the effect of a style.
            /// </summary>
            public IEffect this[StyleEffect styleEffect]
            {
                get { return _effects[(int)styleEffect]; }
            }

            internal override Bitmaps GetBitmaps()
            {
                return _bitmaps;
            }

            internal override Colors GetColors()
            {
                return _colors;
            }

            /// <summary>
            /// Gets the effects of this style.
            /// </summary>
            internal override Effects GetEffects()
            {
                return _effects;
            }

            /// <summary>
            /// Counts are read from the enums, so adding a member grows storage without other
            /// changes here.
            /// </summary>
            static Style()
            {
                var bitmapNames = Enum.GetNames(typeof(StyleBitmap));
                _bitmapCount = bitmapNames.Length;

                var colorNames = Enum.GetNames(typeof(StyleColor));
                _colorCount = colorNames.Length;

                var effectNames = Enum.GetNames(typeof(StyleEffect));
                _effectCount = effectNames.Length;
            }

            /// <summary>
            /// Sets bitmaps, colors and effects for this style.
            /// </summary>
            protected override void Initialize()
            {
                // The same fore colour is used for all three states. Hot and pressed borders reuse
                // the normal white border.
                var fore = ColorF.FromArgb(64, 64, 64);
                var borderNormal = ColorF.White;

                // OutlineButton interaction state.
                // Setup Normal.
                this[StyleColor.OutlineButtonForeNormal] = fore;
                // Each colour's update action discards the expand and collapse effects of its own
                // state only. They are rebuilt with the new colour on next use, while the other
                // states stay cached.
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonForeNormal, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandNormal, (int)StyleEffect.OutlineButtonCollapseNormal);
                });
                var backNormal = ColorF.White;
                this[StyleColor.OutlineButtonBackNormal] = backNormal;
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonBackNormal, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandNormal, (int)StyleEffect.OutlineButtonCollapseNormal);
                });
                this[StyleColor.OutlineButtonBorderNormal] = borderNormal;
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonBorderNormal, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandNormal, (int)StyleEffect.OutlineButtonCollapseNormal);
                });
                // Setup Hot.
                this[StyleColor.OutlineButtonForeHot] = fore;
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonForeHot, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandHot, (int)StyleEffect.OutlineButtonCollapseHot);
                });
                var backHot = ColorF.LightBlue;
                this[StyleColor.OutlineButtonBackHot] = backHot;
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonBackHot, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandHot, (int)StyleEffect.OutlineButtonCollapseHot);
                });
                this[StyleColor.OutlineButtonBorderHot] = borderNormal;
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonBorderHot, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandHot, (int)StyleEffect.OutlineButtonCollapseHot);
                });
                // Setup Pressed.
                this[StyleColor.OutlineButtonForePressed] = fore;
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonForePressed, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandPressed, (int)StyleEffect.OutlineButtonCollapsePressed);
                });
                var backPressed = ColorF.SkyBlue;
                this[StyleColor.OutlineButtonBackPressed] = backPressed;
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonBackPressed, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandPressed, (int)StyleEffect.OutlineButtonCollapsePressed);
                });
                this[StyleColor.OutlineButtonBorderPressed] = borderNormal;
                _colors.SetUpdateAction((int)StyleColor.OutlineButtonBorderPressed, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandPressed, (int)StyleEffect.OutlineButtonCollapsePressed);
                });

                // The sprite is loaded lazily from an embedded PNG on the host's first request.
                _bitmaps.SetCreator((int)StyleBitmap.OutlineButtons, (hc, style) => hc.LoadBitmap("Glyphs.OutlineButtons.png", ContainerFormatGuids.Png));
                // Every effect reads this bitmap, so resetting it discards all six, across every
                // state.
                _bitmaps.SetResetAction((int)StyleBitmap.OutlineButtons, style =>
                {
                    style.GetEffects().Discard((int)StyleEffect.OutlineButtonExpandNormal, (int)StyleEffect.OutlineButtonCollapseNormal, (int)StyleEffect.OutlineButtonExpandHot, (int)StyleEffect.OutlineButtonCollapseHot, (int)StyleEffect.OutlineButtonExpandPressed, (int)StyleEffect.OutlineButtonCollapsePressed);
                });

                // OutlineButton interaction state.
                _effects.SetCreator((int)StyleEffect.OutlineButtonExpandNormal, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonExpandNormal));
                _effects.SetCreator((int)StyleEffect.OutlineButtonExpandHot, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonExpandHot));
                _effects.SetCreator((int)StyleEffect.OutlineButtonExpandPressed, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonExpandPressed));
                _effects.SetCreator((int)StyleEffect.OutlineButtonCollapseNormal, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonCollapseNormal));
                _effects.SetCreator((int)StyleEffect.OutlineButtonCollapseHot, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonCollapseHot));
                _effects.SetCreator((int)StyleEffect.OutlineButtonCollapsePressed, (hc, style) => ((Style)style).CreateOutlineButtonEffect(hc, StyleEffect.OutlineButtonCollapsePressed));
            }

            /// <summary>
            /// Builds a recolouring effect for one state and kind of outline button. It reads the
            /// current colours and sprite each time, which is why discarding an effect picks up
            /// changes.
            /// </summary>
            IEffect CreateOutlineButtonEffect(IDxHostControl hc, StyleEffect styleEffect)
            {
                var bitmap = this[StyleBitmap.OutlineButtons];
                Size2L size = bitmap.GetPixelSize();
                // The sprite holds two glyphs side by side: expand on the left, collapse on the
                // right. With a 32 by 16 pixel bitmap, w is 16, and collapse glyphs start at X =
                // 16. Integer division drops the last column of an odd width.
                var w = size.Width / 2;
                var h = size.Height;
                RectL rLeft = new RectL(0, 0, w, h);
                if (styleEffect == StyleEffect.OutlineButtonCollapseNormal ||
                    styleEffect == StyleEffect.OutlineButtonCollapseHot ||
                    styleEffect == StyleEffect.OutlineButtonCollapsePressed)
                    rLeft.X += w; //offset to colapsed sign.

                ColorF fore, back, borderLine;
                // Expand and collapse of the same state share colours. Only the sprite half
                // differs.
                switch (styleEffect)
                {
                    case StyleEffect.OutlineButtonExpandNormal:
                    case StyleEffect.OutlineButtonCollapseNormal:
                        fore = this[StyleColor.OutlineButtonForeNormal];
                        back = this[StyleColor.OutlineButtonBackNormal];
                        borderLine = this[StyleColor.OutlineButtonBorderNormal];
                        break;
                    case StyleEffect.OutlineButtonExpandHot:
                    case StyleEffect.OutlineButtonCollapseHot:
                        fore = this[StyleColor.OutlineButtonForeHot];
                        back = this[StyleColor.OutlineButtonBackHot];
                        borderLine = this[StyleColor.OutlineButtonBorderHot];
                        break;
                    // Covers both pressed effects and any other value.
                    default:
                        fore = this[StyleColor.OutlineButtonForePressed];
                        back = this[StyleColor.OutlineButtonBackPressed];
                        borderLine = this[StyleColor.OutlineButtonBorderPressed];
                        break;
                }

                Effect effect;
                // For right-to-left layouts, the flip variant is used so the glyph is mirrored.
                // Both variants are then configured identically.
                if (!hc.RightToLeft)
                {
                    effect = Effect.RegisterAndCreateCustom<RecoloringEffect>(hc.D2DFactory, hc.DeviceContext);
                }
                else
                {
                    effect = Effect.RegisterAndCreateCustom<RecoloringFlipEffect>(hc.D2DFactory, hc.DeviceContext);
                }
                effect.SetInput(0, bitmap, true);
                // CachedProperty is set to true on every outline button effect.
                effect.SetValue(CachedProperty, true);
                IRecoloringEffect recoloringEffect = (IRecoloringEffect)effect.CustomEffect;
                recoloringEffect.InputRect = rLeft;
                // Black pixels of the glyph take the border colour, white pixels the background,
                // and blue pixels the fore colour.
                recoloringEffect.ChannelBlack = borderLine;
                recoloringEffect.ChannelWhite = back;
                recoloringEffect.ChannelBlue = fore;
                recoloringEffect.SetEffect(effect);

                return recoloringEffect;
            }
        }

        /// <summary>
        /// Identifies bitmaps used in <see cref="C1FlexViewerPane.Style"/>.
        /// </summary>
        internal enum StyleBitmap
        {
            /// <summary>
            /// OutlineButtons bitmap is main sprite that contains glyphs for expand click type of interaction, and collapse click type of interaction.
            /// </summary>
            OutlineButtons
        }

        /// <summary>
        /// Identifies the colors used in <see cref="Style"/>.
        /// </summary>
        internal enum StyleColor
        {
            /// <summary>
            /// OutlineButtonBackNormal defines the background color of OutlineButton control when mouse is not over it, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonBackNormal,
            /// <summary>
            /// OutlineButtonBorderNormal defines the border line color of OutlineButton control when mouse is not over it, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonBorderNormal,
            /// <summary>
            /// OutlineButtonForeNormal defines the fore element color of OutlineButton control when mouse is not over it, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonForeNormal,
            /// <summary>
            /// OutlineButtonBackHot defines the background color of OutlineButton control when mouse is over it, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonBackHot,
            /// <summary>
            /// OutlineButtonBorderHot defines the border line color of OutlineButton control when mouse is over it, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonBorderHot,
            /// <summary>
            /// OutlineButtonForeHot defines the fore element color of OutlineButton control when mouse is over it, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonForeHot,
            /// <summary>
            /// OutlineButtonBackPressed defines the background color of OutlineButton control when mouse is over it and button is pressed, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonBackPressed,
            /// <summary>
            /// OutlineButtonBorderPressed defines the border line color of OutlineButton control when mouse is over it and button is pressed, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonBorderPressed,
            /// <summary>
            /// OutlineButtonForePressed defines the fore element color of OutlineButton control when mouse is over it and button is pressed, it is used for GlyphRecoloringEffect.
            /// </summary>
            OutlineButtonForePressed
        }

        /// <summary>
        /// Defines identifiers that are used for getting the effects that belong to a <see cref="C1FlexViewerPane.Style"/>.
        /// </summary>
        internal enum StyleEffect
        {
            /// <summary>
            /// Defines identifier of an effect which is used (with other effect) when interaction state causes Expand operation.
            /// </summary>
            OutlineButtonExpandNormal,
            /// <summary>
            /// Defines identifier of an effect which is used (with other effect) when interaction state is mouse hot state, and when interaction state causes Expand operation.
            /// </summary>
            OutlineButtonExpandHot,
            /// <summary>
            /// Defines identifier of an effect which is used (with other effect) the when interaction state is mouse pressed state, and when interaction state causes Expand operation.
            /// </summary>
            OutlineButtonExpandPressed,
            /// <summary>
            /// Defines identifier of an effect which is used (with other effect) when interaction state causes Collapse operation.
            /// </summary>
            OutlineButtonCollapseNormal,
            /// <summary>
            /// Defines identifier of an effect which is used (with other effect) when interaction state is mouse hot state, and when interaction state causes Collapse operation.
            /// </summary>
            OutlineButtonCollapseHot,
            /// <summary>
            /// Defines identifier of an effect which is used (with other effect) when interaction state is mouse pressed state, and when interaction state causes Collapse operation.
            /// </summary>
            OutlineButtonCollapsePressed
        }

        #endregion
    }
}

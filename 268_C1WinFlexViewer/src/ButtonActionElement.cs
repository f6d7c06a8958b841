/*
 * Specializes the action element for a ribbon button or split button, exposing its text, key tip,
 * images, image flipping, layout and quick access toolbar membership as designer properties. The
 * constructor records each of these from the ribbon item as its default, so the designer later
 * serializes only what differs from the item's initial state. Most properties read and write the
 * ribbon item directly. ShowInQat instead inspects and edits the ribbon's QAT item collection.
 * Text also keeps a cached format string that GetTextFormat fills on demand and the Text setter
 * clears.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Linq;
using C1.Win.FlexViewer;
using C1.Win.FlexViewer.Localization;
using C1.Win.C1Ribbon;
using C1.Framework;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents the ribbon button action element.
    /// </summary>
    public class ButtonActionElement : BaseActionElement
    {
        #region Fields


        string _textFormat;
        string _textDefault;
        string _keyTipDefault;
        bool _compactLayoutDefault;
        bool _flipImageRtlDefault;
        System.Drawing.Image _smallImageDefault;
        System.Drawing.Image _largeImageDefault;
        bool _showInQatDefault; 
        #endregion

        #region Constructor
        /// <summary>
        /// The item must be a RibbonButton or a RibbonSplitButton. Any other type falls into the
        /// else branch, where the cast throws InvalidCastException.
        /// </summary>
        public ButtonActionElement(C1FlexViewer fv, RibbonItem ribbonItem,
            FlexViewerAction action, bool forMinimizedRibbon = false, bool visibleDefault = true)
            : base(fv, ribbonItem, action, forMinimizedRibbon, visibleDefault)
        {
            if(ribbonItem is RibbonButton)
            {
                _textDefault = ((RibbonButton)ribbonItem).Text;
                _keyTipDefault = ((RibbonButton)ribbonItem).KeyTip;
            }
            else
            {
                _textDefault = ((RibbonSplitButton)ribbonItem).Text;
                _keyTipDefault = ((RibbonSplitButton)ribbonItem).KeyTip;
            }

            // Only ImageAboveText counts as compact; every other relation is recorded as a
            // non-compact default.
            _compactLayoutDefault = ribbonItem.TextImageRelation == C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            _flipImageRtlDefault = ribbonItem.FlipImageRtl;
            _smallImageDefault = ribbonItem.SmallImage;
            _largeImageDefault = ribbonItem.LargeImage;

            // The QAT default is read from the ribbon's current QAT contents, so it records
            // whether the item was already placed there when the element is built.
            _showInQatDefault = ShowInQat;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the button is added to Ribbon QAT.
        /// </summary>
        [C1Description("ButtonActionElement.ShowInQat", "Gets or sets whether the button is added to Ribbon QAT.")]
        public bool ShowInQat
        {
            get
            {
                return FlexViewer._rpcRibbon.Qat.Items.Contains(RibbonItem);
            }
            set
            {
                // The index is looked up once and drives both branches. Adding only when the item
                // is absent keeps it from appearing twice in the QAT.
                var qt = FlexViewer._rpcRibbon.Qat.Items;
                var index = qt.IndexOf(RibbonItem);
                if (value)
                {
                    // Add item to QAT
                    if (index < 0)
                    {
                        qt.Add(RibbonItem);
                    }
                }
                else
                {
                    //Remove the item from Qat
                    if (index >= 0)
                    {
                        // The removed QAT entry is disposed only when it is not this element's own
                        // ribbon item; setting false when the item is absent does nothing.
                        var ri = qt[index];
                        qt.RemoveAt(index);
                        if (!ReferenceEquals(ri, RibbonItem))
                        {
                            ri.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This goes through the ShowInQat getter, so each designer check searches the QAT
        /// collection.
        /// </summary>
        protected internal bool ShouldSerializeShowInQat()
        {
            return ShowInQat != ShowInQatDefault;
        }
        protected internal void ResetShowInQat()
        {
            ShowInQat = ShowInQatDefault;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShowInQatDefault
        {
            get { return _showInQatDefault; }
            // Setting the default immediately adds the item to the QAT or removes it, to match the
            // new default.
            set
            {
                _showInQatDefault = value;
                ResetShowInQat();
            }
        }


        /// <summary>Gets or sets the button text.</summary>
        [C1Description("ButtonActionElement.Text", "Gets or sets the button text.")]
        public string Text
        {
            // Split buttons are checked first. Anything that is not a RibbonSplitButton is cast to
            // RibbonButton, which matches the two types the constructor accepts.
            get
            {
                if (RibbonItem is RibbonSplitButton)
                {
                    return ((RibbonSplitButton)RibbonItem).Text;
                }
                else
                {
                    return ((RibbonButton)RibbonItem).Text;
                }

            }
            set
            {
                if (RibbonItem is RibbonSplitButton)
                {
                    ((RibbonSplitButton)RibbonItem).Text = value;
                }
                else
                {
                    ((RibbonButton)RibbonItem).Text = value;
                }
                // Clearing the cache makes the next GetTextFormat call capture the new text.
                _textFormat = null;
            }
        }

        /// <summary>
        /// Returns the cached format, filling it from Text on first use and after every Text set.
        /// Example: setting Text to "Zoom" clears the cache. The next call stores and returns
        /// "Zoom", and keeps returning it until Text is set again, even if the ribbon button's text
        /// is changed directly.
        /// </summary>
        internal string GetTextFormat()
        {
            if (_textFormat == null)
            {
                _textFormat = Text;
            }
            return _textFormat;
        }

        protected internal bool ShouldSerializeText()
        {
            return Text != TextDefault;
        }
        protected internal void ResetText()
        {
            Text = TextDefault;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TextDefault
        {
            get { return _textDefault; }
            // Null becomes an empty string. The live button text is reset at once, which also
            // clears the cached format.
            set
            {
                _textDefault = value ?? string.Empty;
                ResetText();
            }
        }

        /// <summary>Gets or sets the KeyTip text.</summary>
        [C1Description("ButtonActionElement.KeyTip", "Gets or sets the KeyTip text.")]
        public string KeyTip
        {
            get
            {
                if (RibbonItem is RibbonSplitButton)
                {
                    return ((RibbonSplitButton)RibbonItem).KeyTip;
                }
                else
                {
                    return ((RibbonButton)RibbonItem).KeyTip;
                }
            }
            // No format cache is involved here, unlike the Text setter.
            set
            {
                if (RibbonItem is RibbonSplitButton)
                {
                    ((RibbonSplitButton)RibbonItem).KeyTip = value;
                }
                else
                {
                    ((RibbonButton)RibbonItem).KeyTip = value;
                }
            }
        }
        /// <summary>
        /// Compares the live key tip with the recorded default by string value; a null key tip
        /// differs from an empty-string default.
        /// </summary>
        protected internal bool ShouldSerializeKeyTip()
        {
            return KeyTip != KeyTipDefault;
        }
        protected internal void ResetKeyTip()
        {
            KeyTip = KeyTipDefault;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string KeyTipDefault
        {
            get { return _keyTipDefault; }
            set
            {
                _keyTipDefault = value ?? string.Empty;
                ResetKeyTip();
            }
        }
        
        /// <summary>Gets or sets a value indicating if the image should be flipped horizontally in RightToLeft mode.</summary>
        [C1Description("ButtonActionElement.FlipImageRtl", "Gets or sets a value indicating if the image should be flipped horizontally in RightToLeft mode.")]
        public bool FlipImageRtl
        {
            get
            {
                return RibbonItem.FlipImageRtl;
            }
            set
            {
                RibbonItem.FlipImageRtl = value;
            }
        }

        protected internal bool ShouldSerializeFlipImageRtl()
        {
            return FlipImageRtl != FlipImageRtlDefault;
        }
        protected internal void ResetFlipImageRtl()
        {
            FlipImageRtl = FlipImageRtlDefault;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool FlipImageRtlDefault
        {
            get { return _flipImageRtlDefault; }
            set
            {
                _flipImageRtlDefault = value;
                ResetFlipImageRtl();
            }
        }


        /// <summary>Gets or sets the button small image.</summary>
        [C1Description("ButtonActionElement.SmallImage", "Gets or sets the button small image.")]
        public Image SmallImage
        {
            get { return RibbonItem.SmallImage; }
            set { RibbonItem.SmallImage = value; }
        }
        /// <summary>
        /// Image has no value equality operator, so this compares references. A different Image
        /// object with identical pixels still counts as changed and is serialized.
        /// </summary>
        protected internal bool ShouldSerializeSmallImage()
        {
            return SmallImage != SmallImageDefault;
        }
        protected internal void ResetSmallImage()
        {
            SmallImage = SmallImageDefault;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Image SmallImageDefault
        {
            get { return _smallImageDefault; }
            // Null is stored as is, unlike the string defaults, so a null default makes a reset
            // clear the image.
            set
            {
                _smallImageDefault = value;
                ResetSmallImage();
            }
        }

        /// <summary>Gets or sets the button large image.</summary>
        [C1Description("ButtonActionElement.LargeImage", "Gets or sets the button large image.")]
        public Image LargeImage
        {
            get { return RibbonItem.LargeImage; }
            set { RibbonItem.LargeImage = value; }
        }
        protected internal bool ShouldSerializeLargeImage()
        {
            return LargeImage != LargeImageDefault;
        }
        protected internal void ResetLargeImage()
        {
            LargeImage = LargeImageDefault;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Image LargeImageDefault
        {
            get { return _largeImageDefault; }
            set
            {
                _largeImageDefault = value;
                ResetLargeImage();
            }
        }


        /// <summary>Gets or sets whether the button should display text below the image in one row.</summary>
        [C1Description("ButtonActionElement.CompactLayout", "Gets or sets whether the button should display text below the image in one row.")]
        public bool CompactLayout
        {
            get
            {
                return RibbonItem.TextImageRelation == C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            }
            // False always writes ImageBeforeText. An item that started with some other
            // non-compact relation therefore gets ImageBeforeText, not its original relation, on
            // reset.
            set
            {
                RibbonItem.TextImageRelation = value ? C1.Win.C1Ribbon.TextImageRelation.ImageAboveText : C1.Win.C1Ribbon.TextImageRelation.ImageBeforeText;
            }
        }

        protected internal bool ShouldSerializeCompactLayout()
        {
            return CompactLayout != CompactLayoutDefault;
        }
        protected internal void ResetCompactLayout()
        {
            CompactLayout = CompactLayoutDefault;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool CompactLayoutDefault
        {
            get { return _compactLayoutDefault; }
            set
            {
                _compactLayoutDefault = value;
                ResetCompactLayout();
            }
        }
        #endregion
    }
}

/*
 * Wraps a ribbon button or split button so a ribbon preview can expose its text, key tip, images,
 * layout and quick access toolbar membership as properties. The constructor records each current
 * value as a default. Each property then reads and writes the live ribbon item, a matching
 * ShouldSerialize method reports whether it differs from its default, and a Reset method writes
 * the default back. Setting any ...Default property stores the new default and immediately resets
 * the live value to it. Text and KeyTip branch on the item type because the two button kinds are
 * handled separately, while images and layout go through the shared RibbonItem members.
 */
using System;
using Toolbar = System.Windows.Forms.ToolBar;
using ToolbarButton = System.Windows.Forms.ToolBarButton;
using System.Drawing;
using System.Drawing.Design;
using DrawingImage = System.Drawing.Image;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Imaging;
using C1.Win.C1Ribbon;
using Ribbon = C1.Win.C1Ribbon.C1Ribbon;
using Button = C1.Win.C1Ribbon.RibbonButton;
using Group = C1.Win.C1Ribbon.RibbonGroup;
using Label = C1.Win.C1Ribbon.RibbonLabel;
using Tab = C1.Win.C1Ribbon.RibbonTab;
using TextBox = C1.Win.C1Ribbon.RibbonTextBox;
using ComboBox = C1.Win.C1Ribbon.RibbonComboBox;
using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
    /// <summary>
    /// Class providing access to properties and methods of RibbonButton and RibbonSplitButton.
    /// </summary>
    public class ButtonPreviewElement : BasePreviewElement
    {
        /// <summary>
        /// Cached copy of Text handed out by GetTextFormat; null means not yet captured, and the
        /// Text setter sets it back to null so the next call captures again.
        /// </summary>
        private string _textFormat;
        /// <summary>
        /// Defaults captured from the item at construction; the ShouldSerialize and Reset methods
        /// compare against these and restore them.
        /// </summary>
        private string _textDefault;
        private string _keyTipDefault;
        private bool _compactLayoutDefault;

        private DrawingImage _smallImageDefault;
        private DrawingImage _largeImageDefault;
        private bool _showInQatDefault;

        /// <summary>
        /// Initializes new instance of the <see cref="ButtonPreviewElement"/> class.
        /// </summary>
        /// <param name="rpc">Ribbon preview.</param>
        /// <param name="ribbonItem">RibbonItem of the element.</param>
        /// <param name="action">Handled action of the element.</param>
        /// <param name="forMinimizedRibbon">Whether the element is shown in minimized ribbon.</param>
        public ButtonPreviewElement(C1RibbonPreview rpc, RibbonItem ribbonItem, RibbonPreviewAction action, bool forMinimizedRibbon = false)
            : base(rpc, ribbonItem, action, forMinimizedRibbon)
        {
            // Anything that is not a RibbonButton is cast to RibbonSplitButton, so passing any
            // other item type throws InvalidCastException here.
            if (ribbonItem is Button)
            {
                Button btn = ribbonItem as Button;
                _textDefault = btn.Text;
                _keyTipDefault = btn.KeyTip;
            }
            else
            {
                RibbonSplitButton btn = (RibbonSplitButton)ribbonItem;
                _textDefault = btn.Text;
                _keyTipDefault = btn.KeyTip;
            }

            // Compact layout means exactly ImageAboveText; any other relation is recorded as a
            // false default.
            _compactLayoutDefault = ribbonItem.TextImageRelation == TextImageRelation.ImageAboveText;
            _smallImageDefault = ribbonItem.SmallImage;
            _largeImageDefault = ribbonItem.LargeImage;
            // Reads the QAT through the ShowInQat getter, so the default reflects whether the item
            // was already on the QAT when the element was built.
            _showInQatDefault = ShowInQat;
        }

        /// <summary>
        /// Gets or sets whether the button is added to Ribbon QAT.
        /// </summary>
        [C1Description("ButtonPreviewElement.ShowInQat", "Gets or sets whether the button is added to Ribbon QAT.")]
        public bool ShowInQat
        {
            get
            {                
                Ribbon ribbon = RibbonPreview._rpcRibbon;
                return ribbon.Qat.Items.Contains(RibbonItem);
            }
            set
            {
                Ribbon ribbon = RibbonPreview._rpcRibbon;
                RibbonQatItemCollection coll = ribbon.Qat.Items;

                // IndexOf gives -1 when the item is absent; that index both guards the add and
                // locates the entry to remove.
                int key = coll.IndexOf(RibbonItem);

                if (value)
                {
                    // Adding only when absent keeps the item from appearing twice; setting true
                    // when it is already present does nothing.
                    if (key < 0)
                        coll.Add(RibbonItem);
                }
                else
                {
                    if (key != -1)
                    {
                        // The entry at that index is taken out of the QAT collection and then
                        // disposed; setting false when the item is absent does nothing.
                        RibbonItem item = coll[key];
                        coll.RemoveAt(key);
                        item.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Follows the ShouldSerialize/Reset naming pattern used by component model designers: the
        /// value is persisted only when QAT membership differs from the recorded default.
        /// </summary>
        internal protected bool ShouldSerializeShowInQat()
        {
            return ShowInQat != ShowInQatDefault;
        }

        internal protected void ResetShowInQat()
        {
            ShowInQat = ShowInQatDefault;
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        public bool ShowInQatDefault
        {
            get { return _showInQatDefault; }
            // Changing the default also applies it through ResetShowInQat, so a default of false
            // removes and disposes the QAT entry if one is present.
            set
            {
                _showInQatDefault = value;
                ResetShowInQat();
            }
        }

        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        [C1Description("ButtonPreviewElement.Text", "Gets or sets the button text.")]
        public string Text
        {
            get
            {
                // Split buttons are tested first; any other item is cast to RibbonButton.
                return RibbonItem is RibbonSplitButton ? ((RibbonSplitButton)RibbonItem).Text : ((RibbonButton)RibbonItem).Text;             
            }
            set
            {
                if (RibbonItem is RibbonSplitButton)
                    ((RibbonSplitButton)RibbonItem).Text = value;
                else
                    ((RibbonButton)RibbonItem).Text = value;
                // Clearing the cache makes the next GetTextFormat call capture the newly assigned
                // text.
                _textFormat = null;
            }
        }

        /// <summary>
        /// Returns the first Text seen since the last Text assignment. For example, with item text
        /// "Save" the first call stores and returns "Save"; assigning Text = "Open" clears the
        /// cache and the following call returns "Open". If Text is null nothing is cached and each
        /// call reads it again.
        /// </summary>
        internal string GetTextFormat()
        {
            if (_textFormat == null)
            {
                _textFormat = Text;
            }
            return _textFormat;
        }

        /// <summary>
        /// Strings compare by value, so text equal to the default is not serialized even if it was
        /// reassigned.
        /// </summary>
        internal protected bool ShouldSerializeText()
        {
            return (Text != TextDefault);
        }

        internal protected void ResetText()
        {
            Text = TextDefault;
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        public string TextDefault
        {
            get { return _textDefault; }
            set
            {
                // Null is stored as an empty string; ResetText then writes that default onto the
                // item, overwriting its current text and clearing the text cache.
                _textDefault = value == null ? string.Empty : value;
                ResetText();
            }
        }

        /// <summary>
        /// Gets or sets the KeyTip text.
        /// </summary>
        [C1Description("ButtonPreviewElement.KeyTip", "Gets or sets the KeyTip text.")]
        public string KeyTip
        {
            get
            {
                return RibbonItem is RibbonSplitButton ? ((RibbonSplitButton)RibbonItem).KeyTip : ((RibbonButton)RibbonItem).KeyTip;
            }
            set
            {
                if (RibbonItem is RibbonSplitButton)
                    ((RibbonSplitButton)RibbonItem).KeyTip = value;
                else
                    ((RibbonButton)RibbonItem).KeyTip = value;
            }
        }

        internal protected bool ShouldSerializeKeyTip()
        {
            return KeyTip != KeyTipDefault;
        }

        internal protected void ResetKeyTip()
        {
            KeyTip = KeyTipDefault;
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        ]
        public string KeyTipDefault
        {
            get { return _keyTipDefault; }
            set
            {
                // Same null-to-empty rule as TextDefault; the new default immediately replaces the
                // current key tip.
                _keyTipDefault = value == null ? string.Empty : value;
                ResetKeyTip();
            }
        }

        /// <summary>
        /// Gets or sets the small image for the button.
        /// </summary>
        [C1Description("ButtonPreviewElement.SmallImage", "Gets or sets the button small image.")]
        public DrawingImage SmallImage
        {
            get
            {
                return RibbonItem.SmallImage;
            }
            set
            {
                RibbonItem.SmallImage = value;
            }
        }

        internal protected bool ShouldSerializeSmallImage()
        {
            DrawingImage img = SmallImage;
            // Image defines no equality operator, so this compares references: an identical copy
            // of the default image still counts as changed and is serialized.
            return img != SmallImageDefault;
        }

        internal protected void ResetSmallImage()
        {
            SmallImage = SmallImageDefault;
        }

        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public DrawingImage SmallImageDefault
        {
            get { return _smallImageDefault; }
            set
            {
                // Storing the default also assigns it to the item's SmallImage, replacing the
                // current image.
                _smallImageDefault = value;
                ResetSmallImage();
            }
        }

        /// <summary>
        /// Gets or sets the large image for the button.
        /// </summary>
        [C1Description("ButtonPreviewElement.LargeImage", "Gets or sets the button large image.")]
        public DrawingImage LargeImage
        {
            get
            {
                return RibbonItem.LargeImage;
            }
            set
            {
                RibbonItem.LargeImage = value;
            }
        }

        internal protected bool ShouldSerializeLargeImage()
        {
            DrawingImage img = LargeImage;
            // Reference comparison, as with SmallImage.
            return img != LargeImageDefault;
        }

        internal protected void ResetLargeImage()
        {
            LargeImage = LargeImageDefault;
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public DrawingImage LargeImageDefault
        {
            get { return _largeImageDefault; }
            set
            {
                _largeImageDefault = value;
                ResetLargeImage();
            }

        }

        /// <summary>
        /// Gets or sets whether the button should display text below the image in one row.
        /// </summary>
        [C1Description("ButtonPreviewElement.CompactLayout", "Gets or sets whether the button should display text below the image in one row.")]
        public bool CompactLayout
        {
            get
            {
                // Only ImageAboveText reads as true; a relation such as ImageAfterText reads as
                // false.
                return RibbonItem.TextImageRelation == TextImageRelation.ImageAboveText;
            }
            set
            {
                // False always writes ImageBeforeText, so with a default of false,
                // ResetCompactLayout changes an item that had ImageAfterText to ImageBeforeText.
                RibbonItem.TextImageRelation = value ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            }
        }

        internal protected bool ShouldSerializeCompactLayout()
        {
            return CompactLayout != CompactLayoutDefault;
        }

        internal protected void ResetCompactLayout()
        {
            CompactLayout = CompactLayoutDefault;
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        ]
        public bool CompactLayoutDefault
        {
            get { return _compactLayoutDefault; }
            set
            {
                // Stores the default and immediately applies it to the item's TextImageRelation.
                _compactLayoutDefault = value;
                ResetCompactLayout();
            }
        }

    }
}

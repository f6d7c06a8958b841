/*
 * Shows an enlarged preview of a hovered gallery item in a drop-down that is centered over the
 * item's place in the gallery and closes once the mouse leaves that place. It also gives UI
 * Automation a pane for the preview holding a single button. SetCurrentItem must run before the
 * popup is shown, since it picks the zoom element, sizes the preview view and returns the screen
 * point to show it at. Settings classes for the backstage view's back and more buttons, and a
 * color palette entry, follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using C1.Framework;
using System.Security.Permissions;
using System.Linq;
using C1.Win.ShapeControl;
using C1.Util.Licensing;
using C1.Win.Ribbon.Localization;
using C1.Win.Accessibility.Items;
using C1.Win.Accessibility.Items.BaseInterfaces;
using C1.Win.Accessibility;
using C1.Util;
using System.Collections;
using C1.Framework.Resizer;
using System.Windows.Automation.Provider;

namespace C1.Win.Ribbon
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ZoomGalleryItemPopup : ToolStripDropDown, ISupportUiaContainer
    {
		#region inner class

		/// <summary>
		/// Hosted view that draws the zoomed element and dismisses its owner popup based on where
		/// the pointer is relative to the original item's footprint.
		/// </summary>
		private class ZoomPreviewView : XView
		{
            private ZoomGalleryItemPopup _sDropDown;
            /// <summary>
            /// Bounds of the original item inside the gallery, set by SetCurrentItem and used as
            /// the dismiss region while the pointer moves.
            /// </summary>
            private Rectangle _currentItemBounds;

            public ZoomPreviewView(ZoomGalleryItemPopup sdd)
			{
				_sDropDown = sdd;
			}

            public Rectangle ItemBounds
            {
                get { return _currentItemBounds; }
                set { _currentItemBounds = value; }
            }
			
			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);

				// The margins are half the gap between view size and item size, plus one logical
				// pixel. For example, a 100-wide view over a 60-wide item at 100% scale gives x =
				// 50 - 30 + 1 = 21, so the popup hides at X <= 21 or X >= 79.
				int x = Width / 2 - ItemBounds.Width / 2 + LogicalToDeviceUnits(1);
				int y = Height / 2 - ItemBounds.Height / 2 + LogicalToDeviceUnits(1);
				if (e.X <= x || e.X >= Width - x)
				{
					_sDropDown.Hide();
				}

				// The vertical check uses the same rule as the horizontal one, but calls Close
				// instead of Hide.
				if (e.Y <= y || e.Y >= Height - y)
				{
					_sDropDown.Close();
				}
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				_sDropDown.Close();
			}

            protected override void WndProc(ref Message m)
            {
                // Answers only UI Automation root requests outside design mode. If no provider
                // exists for this view, the message falls through to default handling.
                if(m.Msg == Accessibility.Constants.WM_GETOBJECT && m.LParam == (IntPtr)(Accessibility.Constants.UIA_RootObjectId) && !DesignMode)
                {
                    var p = global::UiaHelper.m_d(_sDropDown._owner.RibbonControl, this);
                    if(p != null)
                    {
                        m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, p);
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                }
                else base.WndProc(ref m);
            }
        }

        #endregion
        private ZoomPreviewView _innerControl;
        /// <summary>
        /// Cache of zoom elements, one per ribbon item already previewed, so that hovering an item
        /// again reuses its element.
        /// </summary>
        private List<XRibbonGalleryZoomItem> _innerItems = new List<XRibbonGalleryZoomItem>();
        private XRibbonGallery _owner;
        private C1Ribbon _Ribbon
        {
            get
            {
                return _owner.RibbonControl.Ribbon;
            }
        }

        public ZoomGalleryItemPopup(XRibbonGallery owner)
            :base()
        {
            _owner = owner;
            _innerControl = new ZoomPreviewView(this)
            {
                AutoSizeElement = AutoSizeElement.Both,
                BorderStyle = BorderStyle.FixedSingle,
            };
            AutoClose = true;
            AutoSize = true;
            Margin = Padding.Empty;
            Padding = Padding.Empty;
            DropShadowEnabled = false;
            var ctrlHost = new ToolStripControlHost(_innerControl)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = false,
                AutoToolTip = false
            };
            Items.Add(ctrlHost);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _innerItems.Clear();
            }
        }
        /// <summary>
        /// Gallery item currently previewed. It is compared by reference in SetCurrentItem to
        /// decide whether the zoom element must change.
        /// </summary>
        public XRibbonGalleryItem CurrentItem { get; private set; }
        public XRibbonGalleryZoomItem InnerItem { get; private set; }
        /// <summary>
        /// True when the preview, border included, is wider or taller than the owner's gallery
        /// popup size. It is recomputed on every SetCurrentItem call.
        /// </summary>
        public bool IsNeedZooming { get; private set; }

        public Point SetCurrentItem(XRibbonGalleryItem item)
        {
            IsNeedZooming = false;
            if (item != CurrentItem)
            {
                CurrentItem = item;

                // Looks up the cache by the underlying ribbon item and creates and caches a new
                // zoom element only on a miss.
                var innerItem = _innerItems.FirstOrDefault(x => x.RibbonItem == item.RibbonItem);
                if (innerItem != null)
                {
                    InnerItem = innerItem;
                }
                else
                {
                    InnerItem = new XRibbonGalleryZoomItem(item.RibbonItem);
                    _innerItems.Add(InnerItem);
                }
            }
            var rootControl = item.RibbonItem.RibbonControl;
            // The style set and element are reapplied even when the item is unchanged, so a style
            // change on the ribbon control reaches a cached element.
            InnerItem.SetStyleSet(rootControl.XStyleSet);
            _innerControl.Element = InnerItem;

            // Expects the item's host control to be an XView, because its bounds, screen mapping
            // and DPI scaling drive the placement below.
            var parentView = (CurrentItem.HostControl as XView);

            var oldBounds = parentView.GetBounds(item); //Rectangle of current item in gallery
            _innerControl.ItemBounds = oldBounds;

            var screenItemLocation = parentView.RectangleToScreen(oldBounds);

            // Preview size is the zoom element's default size in device units, plus one
            // device-scaled pixel per side for the FixedSingle border.
            var delta = parentView.LogicalToDeviceUnits(InnerItem.DefaultSize);
            delta.Width += parentView.LogicalToDeviceUnits(2); //Border
            delta.Height += parentView.LogicalToDeviceUnits(2); //Border

            var gMaxSize = _owner.SizeGalleryPopupInPixel;
            if (delta.Width > gMaxSize.Width || delta.Height > gMaxSize.Height)
                IsNeedZooming = true;

            _innerControl.Size = delta;

            // Centers the preview over the item by shifting it half the size gain. For example, a
            // 40x30 item at screen (200,100) with a 64x50 preview gives offsets 24 and 20, so it
            // is shown at (188,90). If the preview is not larger in a direction, the offset there
            // is 0 and the edges line up.
            int offsetX = delta.Width - oldBounds.Width;
            int offsetX2 = (offsetX > 0) ? offsetX / 2 : 0;
            int offsetY = delta.Height - oldBounds.Height;
            int offsetY2 = (offsetY > 0) ? offsetY / 2 : 0;
            return new Point(screenItemLocation.X - offsetX2, screenItemLocation.Y - offsetY2);
        }

        #region WMGETOBJECT

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Accessibility.Constants.WM_GETOBJECT && m.LParam == (IntPtr)(Accessibility.Constants.UIA_RootObjectId) && !DesignMode)
            {
                // Builds the automation pane first when needed, so the provider lookup below can
                // find one for this popup.
                CheckOrCreateSDDPanel();
                var p = global::UiaHelper.m_d(_owner.RibbonControl, this);
                if (p != null)
                {
                    m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, p);
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            else base.WndProc(ref m);
        }

        private void CheckOrCreateSDDPanel()
        {
            // Does nothing when the ribbon has no RibbonForm or a provider already exists for this
            // popup, so repeated WM_GETOBJECT messages do not build duplicate panes.
            if (_Ribbon.RibbonForm == null || global::UiaHelper.m_d(_owner.RibbonControl, this) != null)
                return;

            // The pane wraps the current zoom element, and its parent is the provider of the
            // ribbon control itself.
            var pane = new UiaPane(InnerItem, this, global::UiaHelper.m_d(_owner.RibbonControl, _owner.RibbonControl), this, null, null, null, null, null, this);
            pane.Initialize();
        }

        /// <summary>
        /// Exposes exactly one child, a button for the current zoom element, tied to the inner
        /// preview view.
        /// </summary>
        IEnumerable<UiaItem> ISupportUiaContainer.GetInnerItems(UiaItem item)
        {
            var list = new List<UiaItem>
            {
                new UiaButton(InnerItem, InnerItem.UiaButtonProvider, item, null, null, _innerControl, _innerControl, null)
            };

            return list;
        }

        #endregion
    }

	#region New class

	/// <summary>
	/// Provides settings of back button for C1BackstageView control.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class BackButtonSettings
	{
        /// <summary>
        /// The settings keep no state of their own; every value is read from and written to the
        /// owner's backstage pane.
        /// </summary>
        private readonly C1BackstageView owner;

        internal BackButtonSettings(C1BackstageView backstageView)
		{
			owner = backstageView;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the back button is enabled in the C1BackstageView.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("BackButtonSettings.Enabled", "The value indicating whether the C1BackstageView back button is enabled.")]
		[DefaultValue(true)]
		public bool Enabled
		{
			// Enabled maps directly onto the pane's AppButtonEnabled flag, so a change is visible
			// at once through either path.
			get { return BackstagePane.AppButtonEnabled; }
			set { BackstagePane.AppButtonEnabled = value; }
		}

		private global::RibbonBackstagePane BackstagePane
		{
			get { return owner.Container.BackstagePane; }
		}
	}

	/// <summary>
	/// Provides settings of more button for C1BackstageView control.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class MoreButtonSettings
	{
		/// <summary>
		/// Gets or sets the tooltip of the more button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MoreButtonSettings.ToolTip", "The ToolTip string of more button for simplified view.")]
		[DefaultValue("")]
		public string ToolTip { get; set; } = string.Empty;

        internal void ReadXml(XmlNode node)
		{
			// Reads the toolTip value with an empty default, the same default WriteXml passes and
			// ResetToolTip restores.
			ToolTip = XmlUtil.Read(node, "toolTip", "");
		}

		internal void WriteXml(XmlTextWriter xmlWriter)
		{
			// Writes a moreButton element wrapping the toolTip value, so ReadXml expects to be
			// given that element's node.
			xmlWriter.WriteStartElement("moreButton");
			XmlUtil.Write(xmlWriter, "toolTip", ToolTip, "");
			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Restores the value declared in DefaultValue, so the designer treats the property as
		/// unchanged.
		/// </summary>
		internal void ResetToolTip()
		{
			ToolTip = string.Empty;
		}
	}

	#endregion

	#region Colors palette

	/// <summary>
	/// Represents an entry in a <see cref="C1.Win.Ribbon.RibbonColorPalette"/> of <see cref="C1.Win.Ribbon.RibbonColorButton"/>.  
	/// </summary>
	public class RibbonColorPaletteEntry
	{
		private RibbonColorPalette owner;
		private Color color;
		private string colorName;
		private string description;

		internal RibbonColorPaletteEntry(RibbonColorPalette owner, Color color)
		{
			this.owner = owner;
			this.color = color;

			// Named colors keep their name and others get an empty one. For example, Color.Red
			// gives "Red", while Color.FromArgb(255, 0, 0) is not a named color and gives "".
			if (color.IsNamedColor)
			{
				this.colorName = color.Name;
			}
			else
			{
				this.colorName = string.Empty;
			}

			this.description = string.Empty;
		}

		internal RibbonColorPaletteEntry(RibbonColorPalette owner, Color color, string colorName)
            : this(owner, color, colorName, string.Empty)
        {
        }

        /// <summary>
        /// Stores the given name and description as they are, without checking them against the
        /// color.
        /// </summary>
        internal RibbonColorPaletteEntry(RibbonColorPalette owner, Color color, string colorName, string description)
        {
            this.owner = owner;
            this.color = color;
            this.colorName = colorName;
            this.description = description;
        }

        /// <summary>
        /// Gets the color palette which owns this entry.
        /// </summary>
        public RibbonColorPalette Palette
		{
			get { return owner; }
		}

		/// <summary>
		/// Gets the actual color the <see cref="C1.Win.Ribbon.RibbonColorPaletteEntry"/> is associated with.
		/// </summary>
		public Color Color
		{
			get { return color; }
		}

		/// <summary>
		/// Gets the color name it is associated with. Color name might be empty.
		/// </summary>
		public string ColorName
		{
			get { return colorName; }
		}

		/// <summary>
		/// Gets or sets the description of the <see cref="C1.Win.Ribbon.RibbonColorPaletteEntry"/>.
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// Sets the color for this entry.
		/// </summary>
		public void SetColor(Color color)
		{
			this.color = color;
			if (color.IsNamedColor)
			{
				this.colorName = color.Name;
			}
			else
			{
				this.colorName = string.Empty;
			}
		}

		/// <summary>
		/// Sets the color and color name for this entry.
		/// </summary>
		public void SetColor(Color color, string colorName)
		{
			// The caller-supplied name is stored even if it does not match the color's own name.
			this.color = color;
			this.colorName = colorName;
		}

	}

	#endregion
}

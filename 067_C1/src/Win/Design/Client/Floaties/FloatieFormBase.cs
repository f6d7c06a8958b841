/*
 * Base borderless form for design-time floatie editors. It holds the target object proxy and the
 * designer objects passed to Initialize, a list of properties the reset link acts on, and a
 * custom-drawn close button. The constructor builds the controls before Initialize runs, so
 * ObjectProxy stays null until Initialize is called. Localized strings are looked up under
 * "prefix.key" in DesignStringsType.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;
using C1.Win.Localization;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using C1.Win.Design.Client.Editors.Common;
using Microsoft.DotNet.DesignTools.Client.Designers;
using Microsoft.DotNet.DesignTools.Client;
using C1.Win.Design.Client.Proxies;

namespace C1.Win.Design.Client.Floaties
{
    public abstract partial class FloatieFormBase : Form
    {
        /// <summary>
        /// Derived forms can override this to point lookups at another resource type.
        /// </summary>
        protected virtual Type DesignStringsType { get; } = typeof(DesignStrings);

        private enum Moving
        {
            None,
            Pending,
            Moving
        }

        const double MoveOpacity = 0.7;
        const int CloseButtonCrossWidth = 8;
        const int CloseButtonCrossHeight = 7;

        /// <summary>
        /// Filled by AddProperty, duplicates included. Each entry stores the proxy that was current
        /// when it was added.
        /// </summary>
        private List<KeyValuePair<string, ObjectProxy>> Properties { get; } = new List<KeyValuePair<string, ObjectProxy>>();

        private bool _closing;
        private int _lockCount;

        /// <summary>
        /// True while a picker drop-down or dialog is open. It keeps OnDeactivate from closing the
        /// form.
        /// </summary>
        private bool _editorDroppedDown;

        protected FloatieFormBase()
        {
            // Double buffering and a redraw on resize reduce flicker in the custom-painted parts.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the references, so derived overrides can build their editors once the
        /// proxies are available.
        /// </summary>
        public virtual void Initialize(ObjectProxy objectProxy, ObjectProxy designerProxy, ControlProxyDesigner controlDesigner, ToolFloatieForm toolFloatieForm)
        {
            ObjectProxy = objectProxy;
            DesignerProxy = designerProxy;
            ControlDesigner = controlDesigner;
            ToolFloatieForm = toolFloatieForm;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Components?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected ObjectProxy ObjectProxy { get; private set; }

        protected ObjectProxy DesignerProxy { get; private set; }

        protected ToolFloatieForm ToolFloatieForm { get; private set; }

        protected ControlProxyDesigner ControlDesigner { get; private set; }

        /// <summary>
        /// Null by default. Interpolating null gives an empty string, so the key becomes ".key".
        /// With prefix "Border" and key "Title", the lookup is "Border.Title".
        /// </summary>
        protected virtual string LocalizationPrefix { get; }

        protected string GetLocalizedString(string key, string defaultValue) 
            => StringsManager.GetString(DesignStringsType, $"{LocalizationPrefix}.{key}", defaultValue, DesignStrings.UICulture);

        /// <summary>
        /// The fallback to ObjectProxy is captured now, so a call made before Initialize stores
        /// null.
        /// </summary>
        protected void AddProperty(string propertyName, ObjectProxy objectProxy = null)
        {
            Properties.Add(new KeyValuePair<string, ObjectProxy>(propertyName, objectProxy ?? ObjectProxy));
        }

        /// <summary>
        /// A flat button painted from system caption colors. The pressed fill appears only while
        /// the mouse is both over the button and held down.
        /// </summary>
        private class CloseButton : Button
        {
            private bool _closePushed;
            private bool _closeHasMouse;

            protected override void OnPaint(PaintEventArgs pevent)
            {
                base.OnPaint(pevent);

                var brushFill = _closeHasMouse && _closePushed ? SystemBrushes.InactiveCaption : SystemBrushes.ActiveCaption;
                var penBorder = _closeHasMouse ? SystemPens.ActiveCaptionText : null;

                DrawButton(pevent.Graphics, ClientRectangle, brushFill, SystemBrushes.ActiveCaptionText, penBorder);
            }

            /// <summary>
            /// The cross is drawn as h steps of 2x1 rectangles down two diagonals. At 100% scale,
            /// w=8 and h=7 give d=6: for i = 0..6, the left stroke sits at x+i and the right at
            /// x+6-i, both at row y+i. The border is drawn t pixels smaller so its right and bottom
            /// edges stay inside the client area.
            /// </summary>
            private void DrawButton(Graphics g, Rectangle r, Brush fill, Brush cross, Pen border)
            {
                g.FillRectangle(fill, r);

                const int w = CloseButtonCrossWidth, h = CloseButtonCrossHeight;
                int x = r.Left + (r.Width - LogicalToDeviceUnits(w)) / 2;
                int y = r.Top + (r.Height - LogicalToDeviceUnits(h)) / 2;
                int t = LogicalToDeviceUnits(1);
                int d = LogicalToDeviceUnits(w - 2);
                
                var rcross = new Rectangle(0, 0, LogicalToDeviceUnits(2), t);

                for (int i = 0; i < h; i++)
                {
                    int j = LogicalToDeviceUnits(i);
                    rcross.X = x + j;
                    rcross.Y = y + j;
                    g.FillRectangle(cross, rcross);

                    rcross.X = x + d - j;
                    g.FillRectangle(cross, rcross);
                }

                if (border != null)
                {
                    g.DrawRectangle(border, r.Left, r.Top, r.Width - t, r.Height - t);
                }
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                base.OnMouseEnter(e);
                _closeHasMouse = true;
                Invalidate();
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                _closeHasMouse = false;
                Invalidate();
            }

            protected override void OnMouseDown(MouseEventArgs mevent)
            {
                base.OnMouseDown(mevent);
                _closePushed = true;
                Invalidate();
            }

            protected override void OnMouseUp(MouseEventArgs mevent)
            {
                base.OnMouseUp(mevent);
                _closePushed = false;
                Invalidate();
            }
        }
    }
}

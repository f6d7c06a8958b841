using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents border for style element.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Border : StyleObject
    {
        #region fields
        /// <summary>
        /// Specifies the default value of <see cref="Style"/>.
        /// </summary>
        const DashStyle DefaultStyle = DashStyle.Solid;

        /// <summary>
        /// Specifies the default value of <see cref="Width"/>.
        /// </summary>
        const float DefaultWidth = 0.0f;

        /// <summary>
        /// Border keeps no colour of its own; the per-side Line objects hold the colour, width and
        /// style values.
        /// </summary>
        static readonly System.Drawing.Color DefaultColor = System.Drawing.Color.Black;

        /// <summary>
        /// The four sides are separate Line objects, so each side can differ; the Style, Width and
        /// Color aggregates below only report a value when all four agree.
        /// </summary>
        Line _Left;
        Line _Top;
        Line _Right;
        Line _Bottom;

        /// <summary>
        /// The corners are separate from the side lines and default to 0 through the CornerRadius
        /// root.
        /// </summary>
        CornerRadius _Round;
        #endregion fields

        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="Border"/> class with specifies a parent border.
        /// </summary>
        /// <param name="parentBorder">Specifies a parent border</param>
        internal Border(Border parentBorder) : this(null, parentBorder)
        {
        }

        /// <summary>
        /// Each side and the corner radius take as base and parent the matching part of the base
        /// and parent borders. A null border leaves that link null, and Line and CornerRadius then
        /// fall back to their own root defaults.
        /// </summary>
        internal Border(Border baseBorder, Border parentBorder) : base(baseBorder, parentBorder)
        {
            _Left = new Line(baseBorder == null ? null : baseBorder.Left, parentBorder == null ? null : parentBorder.Left);
            _Top = new Line(baseBorder == null ? null : baseBorder.Top, parentBorder == null ? null : parentBorder.Top);
            _Right = new Line(baseBorder == null ? null : baseBorder.Right, parentBorder == null ? null : parentBorder.Right);
            _Bottom = new Line(baseBorder == null ? null : baseBorder.Bottom, parentBorder == null ? null : parentBorder.Bottom);

            _Round = new CornerRadius(baseBorder == null ? null : baseBorder.RoundRadius, parentBorder == null ? null : parentBorder.RoundRadius);

            // The sides and corners notify through this border, which in turn notifies its owning
            // style.
            _Left.SetNotifier(this);
            _Top.SetNotifier(this);
            _Right.SetNotifier(this);
            _Bottom.SetNotifier(this);
            _Round.SetNotifier(this);
        }
        #endregion ctors

        #region properties
        /// <summary>
        /// Gets or sets the dash style of all sides of the border.
        /// </summary>
        [C1Description("Border.Style", "Gets or sets the dash style of all sides of the border.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DashStyle? Style
        {
            get
            {
                // The dash style is reported only when all four sides agree; otherwise null is
                // returned, so a property grid can show the value as mixed.
                if (_Left.Style == _Top.Style
                    && _Left.Style == _Right.Style
                    && _Left.Style == _Bottom.Style)
                {
                    return _Left.Style;
                }

                return null;
            }
            set
            {
                // Assigning null is ignored rather than clearing the sides; ResetStyle removes the
                // per-side values.
                if (value != null)
                {
                    DashStyle v = value.Value;

                    // This writes a local value on every side, so all four sides then serialize
                    // through their own ShouldSerializeStyle.
                    _Left.Style = _Top.Style = _Right.Style = _Bottom.Style = v;
                }
            }
        }
        /// <summary>
        /// Defines if the <see cref="Style"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Style"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeStyle()
        {
            // The aggregate counts as set if any single side holds a local LineStyle.
            return _Left.HasValue("LineStyle")
                || _Top.HasValue("LineStyle")
                || _Right.HasValue("LineStyle")
                || _Bottom.HasValue("LineStyle");
        }

        /// <summary>
        /// Resets the <see cref="Style"/> property to the default value.
        /// </summary>
        public void ResetStyle()
        {
            _Left.RemoveValue("LineStyle");
            _Top.RemoveValue("LineStyle");
            _Right.RemoveValue("LineStyle");
            _Bottom.RemoveValue("LineStyle");
        }


        /// <summary>
        /// Gets or sets the width of all sides of the border.
        /// </summary>
        [C1Description("Border.Width", "Gets or sets the width of all sides of the border.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float? Width
        {
            get
            {
                // Widths are compared with exact float equality, so 1.0 on three sides and
                // 1.0000001 on the fourth gives null.
                if (_Left.Width == _Top.Width
                    && _Left.Width == _Right.Width
                    && _Left.Width == _Bottom.Width)
                {
                    return _Left.Width;
                }

                return null;
            }
            set
            {
                // Null is ignored; only a concrete width is applied to all four sides.
                if (value != null)
                {
                    float val = value.Value;

                    _Left.Width = _Top.Width = _Right.Width = _Bottom.Width = val;
                }
            }
        }

        /// <summary>
        /// Defines if the <see cref="Width"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Width"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeWidth()
        {
            return _Left.HasValue("LineWidth")
                || _Top.HasValue("LineWidth")
                || _Right.HasValue("LineWidth")
                || _Bottom.HasValue("LineWidth");
        }

        /// <summary>
        /// Resets the <see cref="Width"/> property to the default value.
        /// </summary>
        public void ResetWidth()
        {
            _Left.RemoveValue("LineWidth");
            _Top.RemoveValue("LineWidth");
            _Right.RemoveValue("LineWidth");
            _Bottom.RemoveValue("LineWidth");
        }

        /// <summary>
        /// Gets or sets the color of all sides of the border.
        /// </summary>
        [C1Description("Border.Color", "Gets or sets the color of all sides of the border.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Color Color
        {
            get
            {
                // Mixed side colours are reported as Color.Empty, the same value the setter treats
                // as "no change".
                if (_Left.Color == _Top.Color
                    && _Left.Color == _Right.Color
                    && _Left.Color == _Bottom.Color)
                {
                    return _Left.Color;
                }

                return System.Drawing.Color.Empty;
            }
            set
            {
                // An empty colour is skipped, so Color cannot be used to clear the sides;
                // ResetColor does that.
                if (!value.IsEmpty)
                {
                    _Left.Color = _Top.Color = _Right.Color = _Bottom.Color = value;
                }
            }
        }

        /// <summary>
        /// Defines if the <see cref="Color"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Color"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeColor()
        {
            return _Left.HasValue("LineColor")
                || _Top.HasValue("LineColor")
                || _Right.HasValue("LineColor")
                || _Bottom.HasValue("LineColor");
        }

        /// <summary>
        /// Resets the <see cref="Color"/> property to the default value.
        /// </summary>
        public void ResetColor()
        {
            _Left.RemoveValue("LineColor");
            _Top.RemoveValue("LineColor");
            _Right.RemoveValue("LineColor");
            _Bottom.RemoveValue("LineColor");
        }

        /// <summary>
        /// Gets or sets the left border line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.Left", "Gets or sets the left border line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Left
        {
            get
            {
                return _Left;
            }
            set
            {
                // Side lines cannot be null, because the aggregate getters and the notification
                // chain dereference them without checks.
                if (value == null)
                    throw new ArgumentNullException();

                // The old line is detached before replacement so it stops notifying this border;
                // the new line is then attached and one change notification is raised.
                _Left.SetNotifier(null);
                _Left = value;
                _Left.SetNotifier(this);
                NotifyChanges();
            }
        }

        /// <summary>
        /// Defines if the <see cref="Left"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Left"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeLeft()
        {
            return _Left.HasLocalValues();
        }

        /// <summary>
        /// Resets the <see cref="Left"/> property to the empty value.
        /// </summary>
        public void ResetLeft()
        {
            // The Line instance is kept and only its local values are cleared, so it falls back to
            // its base and parent again.
            _Left.ClearValues();
            NotifyChanges();
        }


        /// <summary>
        /// Gets or sets the top border line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.Top", "Gets or sets the top border line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Top
        {
            get
            {
                return _Top;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                _Top.SetNotifier(null);
                _Top = value;
                _Top.SetNotifier(this);
                NotifyChanges();
            }
        }

        /// <summary>
        /// Defines if the <see cref="Top"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Top"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeTop()
        {
            return _Top.HasLocalValues();
        }

        /// <summary>
        /// Resets the <see cref="Top"/> property to the empty value.
        /// </summary>
        public void ResetTop()
        {
            _Top.ClearValues();
            NotifyChanges();
        }


        /// <summary>
        /// Gets or sets the right border line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.Right", "Gets or sets the right border line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Right
        {
            get
            {
                return _Right;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                _Right.SetNotifier(null);
                _Right = value;
                _Right.SetNotifier(this);
                NotifyChanges();
            }
        }

        /// <summary>
        /// Defines if the <see cref="Right"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Right"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeRight()
        {
            return _Right.HasLocalValues();
        }

        /// <summary>
        /// Resets the <see cref="Right"/> property to the empty value.
        /// </summary>
        public void ResetRight()
        {
            _Right.ClearValues();
            NotifyChanges();
        }


        /// <summary>
        /// Gets or sets the bottom border line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.Bottom", "Gets or sets the bottom border line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Bottom
        {
            get
            {
                return _Bottom;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                _Bottom.SetNotifier(null);
                _Bottom = value;
                _Bottom.SetNotifier(this);
                NotifyChanges();
            }
        }

        /// <summary>
        /// Defines if the <see cref="Bottom"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Bottom"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeBottom()
        {
            return _Bottom.HasLocalValues();
        }

        /// <summary>
        /// Resets the <see cref="Bottom"/> property to the empty value.
        /// </summary>
        public void ResetBottom()
        {
            _Bottom.ClearValues();
            NotifyChanges();
        }


        /// <summary>
        /// Gets or sets the round radius of each corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.RoundRadius", "Gets or sets the round radius of each corner.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CornerRadius RoundRadius
        {
            get
            {
                return _Round;
            }
            set
            {
                // Corner radius cannot be null for the same reason as the sides; the replaced
                // instance is detached from notifications.
                if (value == null)
                    throw new ArgumentNullException();

                _Round.SetNotifier(null);
                _Round = value;
                _Round.SetNotifier(this);
                NotifyChanges();
            }
        }

        /// <summary>
        /// Defines if the <see cref="RoundRadius"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="RoundRadius"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeRoundRadius()
        {
            return _Round.HasLocalValues();
        }

        /// <summary>
        /// Resets the <see cref="RoundRadius"/> property to the empty value.
        /// </summary>
        public void ResetRoundRadius()
        {
            _Round.ClearValues();
            NotifyChanges();
        }
        #endregion properties

        /// <summary>
        /// Re-parenting cascades to each side and to the corners, pairing each part with its
        /// counterpart on the new parent border.
        /// </summary>
        internal override void SetParentStyle(StyleObject styleHolder)
        {
            // A holder that is not a Border becomes null here, which removes the parent link from
            // all five parts.
            Border border = styleHolder as Border;

            base.SetParentStyle(border);

            _Left.SetParentStyle(border == null ? null : border._Left);
            _Top.SetParentStyle(border == null ? null : border._Top);
            _Right.SetParentStyle(border == null ? null : border._Right);
            _Bottom.SetParentStyle(border == null ? null : border._Bottom);

            _Round.SetParentStyle(border == null ? null : border._Round);
        }

        internal override bool HasLocalValues()
        {
            // The border is modified when it or any side or corner holds local values; this drives
            // Style.ShouldSerializeBorder.
            return base.HasLocalValues()
                    || _Left.HasLocalValues()
                    || _Top.HasLocalValues()
                    || _Right.HasLocalValues()
                    || _Bottom.HasLocalValues()
                    || _Round.HasLocalValues();
        }

        /// <summary>
        /// Clearing cascades to all parts but does not notify; the public Reset methods add the
        /// notification.
        /// </summary>
        internal override void ClearValues()
        {
            base.ClearValues();

            _Left.ClearValues();
            _Top.ClearValues();
            _Right.ClearValues();
            _Bottom.ClearValues();

            _Round.ClearValues();
        }
    }
}

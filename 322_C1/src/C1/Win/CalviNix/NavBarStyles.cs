/*
 * Defines two style objects for the navigation bar, one for its border and one for its separators.
 * Each holds optional color overrides that fall back to the owner renderer's colors. Each setter
 * stores the value and raises a style-changed notification. The ShouldSerialize/Reset pairs let
 * the designer persist or clear only the overridden colors. FilterProperties hides a color from
 * the property list when the renderer supplies an empty color for it.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents style of <see cref="C1NavBar"/> border
    /// </summary>
    public class NavBarBorderStyle : NavBarBaseStyle
    {
        /// <summary>
        /// Holds the border color override; resetting writes Color.Empty back here.
        /// </summary>
        private Color _clr = Color.Empty;

        /// <summary>
        /// Initializes a new instance of <see cref="NavBarBorderStyle"/> class
        /// </summary>
        /// <param name="owner">The navigation bar that owns this style.</param>
		public NavBarBorderStyle(C1NavBar owner) : base(owner)
		{
		}

        /// <summary>
        /// Gets or sets border color
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarBorderStyle.Color", "Represents color of border.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color Color
        {
            get
            {
                // Without a recorded override, the getter returns whatever the renderer currently
                // gives for the owner, so the value follows renderer changes.
                if (!ShouldSerializeColor())
                    return Renderer.GetBorderColor(Owner);
                return _clr;
            }
            set
            {
                // Every assignment goes through here, including Color.Empty from ResetColor, so a
                // reset also raises a style-changed notification.
                _clr = value;
                RaiseStyleChanged();
            }
        }

        /// <summary>
        /// Whether the stored color counts as an override is decided by the base ShouldSerialize.
        /// HasCustomValues and the getter both depend on this answer.
        /// </summary>
        internal bool ShouldSerializeColor()
        {
            return ShouldSerialize(_clr);
        }

        internal void ResetColor()
        {
            Color = Color.Empty;
        }

        /// <summary>
        /// Only one color exists here, so resetting it raises exactly one notification and needs no
        /// event suppression.
        /// </summary>
        internal override void ResetStyle()
        {
            ResetColor();
        }

        internal override bool HasCustomValues()
        {
            return ShouldSerializeColor();
        }

        internal override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection properties)
        {
            // An empty renderer color means this renderer draws no border color, so the Color
            // property is removed from the returned collection.
            if (Renderer.GetBorderColor(Owner).IsEmpty)
            {
                properties.Remove(properties["Color"]);
            }
            return properties;
        }
    }

    /// <summary>
    /// Represents style of <see cref="C1NavBar"/> separators
    /// </summary>
    public class NavBarSeparatorStyle : NavBarBaseStyle
    {
        /// <summary>
        /// These two fields are the separator's light and normal color overrides, handled
        /// independently of each other.
        /// </summary>
        private Color _lclr = Color.Empty;
        private Color _nclr = Color.Empty;

        /// <summary>
        /// Initializes a new instance of <see cref="NavBarSeparatorStyle"/> class
        /// </summary>
        public NavBarSeparatorStyle(C1NavBar owner) : base(owner)
		{
		}

        /// <summary>
        /// Gets or sets light color
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarSeparatorStyle.LightColor", "Represents light color of separator.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color LightColor
        {
            get
            {
                // Falls back to the renderer's light color for the owner when no override is
                // recorded.
                if (!ShouldSerializeLightColor())
                    return Renderer.GetSeparatorLightColor(Owner);
                return _lclr;
            }
            set
            {
                _lclr = value;
                RaiseStyleChanged();
            }
        }

        internal bool ShouldSerializeLightColor()
        {
            return ShouldSerialize(_lclr);
        }

        internal void ResetLightColor()
        {
            LightColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets normal color
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarSeparatorStyle.NormalColor", "Represents normal color of separator.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color NormalColor
        {
            get
            {
                // Falls back to the renderer's normal color for the owner when no override is
                // recorded.
                if (!ShouldSerializeNormalColor())
                    return Renderer.GetSeparatorNormalColor(Owner);
                return _nclr;
            }
            set
            {
                _nclr = value;
                RaiseStyleChanged();
            }
        }

        internal bool ShouldSerializeNormalColor()
        {
            return ShouldSerialize(_nclr);
        }

        internal void ResetNormalColor()
        {
            NormalColor = Color.Empty;
        }

        /// <summary>
        /// Does nothing when neither color is overridden, so no event is raised in that case.
        /// </summary>
        internal override void ResetStyle()
        {
            if (HasCustomValues())
            {
                // The current flag is saved and events are turned off, so the two resets below do
                // not each notify. With both colors overridden, listeners get one notification
                // instead of two. The saved flag is then restored rather than forced on.
                bool lpe = RaiseStyleEvents; RaiseStyleEvents = false;
                ResetLightColor();
                ResetNormalColor();
                RaiseStyleEvents = lpe;
                RaiseStyleChanged();
            }
        }

        internal override bool HasCustomValues()
        {
            // An override of either color counts as a custom value.
            return ShouldSerializeNormalColor() || ShouldSerializeLightColor();
        }

        internal override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection properties)
        {
            // Each color is checked on its own. If the renderer gives a light color but an empty
            // normal color, only NormalColor is removed.
            if (Renderer.GetSeparatorLightColor(Owner).IsEmpty)
            {
                properties.Remove(properties["LightColor"]);
            }

            if (Renderer.GetSeparatorNormalColor(Owner).IsEmpty)
            {
                properties.Remove(properties["NormalColor"]);
            }
            return properties;
        }
    }
}

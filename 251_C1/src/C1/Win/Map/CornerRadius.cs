using System;
using System.ComponentModel;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents corner radius for style element.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CornerRadius : StyleObject
    {
        #region fields
        /// <summary>
        /// This root base supplies 0 for every corner, so the int casts in the getters always have
        /// a value to read.
        /// </summary>
        private static readonly CornerRadius _CornerRadiusDefault;
        #endregion fields

        #region ctors
        static CornerRadius()
        {
            // The root is created with null base and parent; its four SetValue calls are the only
            // values on it.
            _CornerRadiusDefault = new CornerRadius(null, null);
            _CornerRadiusDefault.SetValue("TopLeft", 0);
            _CornerRadiusDefault.SetValue("TopRight", 0);
            _CornerRadiusDefault.SetValue("BottomLeft", 0);
            _CornerRadiusDefault.SetValue("BottomRight", 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CornerRadius"/> class.
        /// </summary>
        /// <param name="parentRadius">Specifies a parent corner radius.</param>
        public CornerRadius(CornerRadius parentRadius) : this(null, parentRadius)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CornerRadius"/> class.
        /// </summary>
        /// <param name="baseRadius">Specifies a base value of corner radius.</param>
        /// <param name="parentRadius">Specifies a parent corner radius.</param>
        public CornerRadius(CornerRadius baseRadius, CornerRadius parentRadius) : base(baseRadius ?? _CornerRadiusDefault, parentRadius)
        {
        }
        #endregion ctors

        #region properties
        /// <summary>
        /// Gets or sets the radius of all corners.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.All", "Gets or sets the radius of all corners.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int All
        {
            get
            {
                // When the corners differ, -1 is returned as a "mixed" marker; the setter rejects
                // negative values, so -1 can never be assigned back.
                if (TopLeft == TopRight && TopLeft == BottomLeft && TopLeft == BottomRight)
                    return TopLeft;

                return -1;
            }
            set
            {
                // The check runs before any corner changes, so an invalid value leaves all four
                // corners untouched.
                if (value < 0)
                    throw new ArgumentException(Strings.ValidCornerRadius);

                // The assignments go through each corner's own setter, so each corner is stored as
                // a local value and validated again.
                TopLeft = TopRight = BottomLeft = BottomRight = value;
            }
        }

        /// <summary>
        /// Defines if the <see cref="All"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="All"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeAll()
        {
            // All is hidden from serialization, so this only reports whether any single corner
            // holds a local value.
            return ShouldSerializeTopLeft() || ShouldSerializeTopRight() || ShouldSerializeBottomLeft() || ShouldSerializeBottomRight();
        }

        /// <summary>
        /// Resets the <see cref="All"/> property to the default value.
        /// </summary>
        public void ResetAll()
        {
            ResetTopLeft();
            ResetTopRight();
            ResetBottomLeft();
            ResetBottomRight();
        }


        /// <summary>
        /// Gets or sets the radius of top left corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.TopLeft", "Gets or sets the radius of top left corner.")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        public int TopLeft
        {
            get { return (int)GetValue("TopLeft"); }
            set
            {
                // Radii are whole units of zero or more; 0 means a square corner, which is also
                // the default.
                if (value < 0)
                    throw new ArgumentException(Strings.ValidCornerRadius);

                SetValue("TopLeft", value);
            }
        }

        /// <summary>
        /// Defines if the <see cref="TopLeft"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="TopLeft"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeTopLeft()
        {
            return HasValue("TopLeft");
        }

        /// <summary>
        /// Resets the <see cref="TopLeft"/> property to the default value.
        /// </summary>
        public void ResetTopLeft()
        {
            RemoveValue("TopLeft");
        }


        /// <summary>
        /// Gets or sets the radius of top right corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.TopRight", "Gets or sets the radius of top right corner.")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        public int TopRight
        {
            get { return (int)GetValue("TopRight"); }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.ValidCornerRadius);

                SetValue("TopRight", value);
            }
        }

        /// <summary>
        /// Defines if the <see cref="TopRight"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="TopRight"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeTopRight()
        {
            return HasValue("TopRight");
        }

        /// <summary>
        /// Resets the <see cref="TopRight"/> property to the default value.
        /// </summary>
        public void ResetTopRight()
        {
            RemoveValue("TopRight");
        }


        /// <summary>
        /// Gets or sets the radius of bottom left corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.BottomLeft", "Gets or sets the radius of bottom left corner.")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        public int BottomLeft
        {
            get { return (int)GetValue("BottomLeft"); }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.ValidCornerRadius);

                SetValue("BottomLeft", value);
            }
        }

        /// <summary>
        /// Defines if the <see cref="BottomLeft"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="BottomLeft"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeBottomLeft()
        {
            return HasValue("BottomLeft");
        }

        /// <summary>
        /// Resets the <see cref="BottomLeft"/> property to the default value.
        /// </summary>
        public void ResetBottomLeft()
        {
            RemoveValue("BottomLeft");
        }


        /// <summary>
        /// Gets or sets the radius of bottom right corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.BottomRight", "Gets or sets the radius of bottom right corner.")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        public int BottomRight
        {
            get { return (int)GetValue("BottomRight"); }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.ValidCornerRadius);

                SetValue("BottomRight", value);
            }
        }

        /// <summary>
        /// Defines if the <see cref="BottomRight"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="BottomRight"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeBottomRight()
        {
            return HasValue("BottomRight");
        }

        /// <summary>
        /// Resets the <see cref="BottomRight"/> property to the default value.
        /// </summary>
        public void ResetBottomRight()
        {
            RemoveValue("BottomRight");
        }
        #endregion properties
    }
}

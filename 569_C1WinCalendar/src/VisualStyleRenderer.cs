/*
 * Supplies calendar renderers that push one visual style's values into a CalendarSettings object
 * by property name. VsrCustom holds twenty style values and the logic to copy them into the
 * settings, reset only settings that still equal them, and test names and values against them.
 * VsrOffice reads every value from a VisualStyleDescriptor picked per Office style, while
 * VsrSystem fills them from system colors and the default control font. VsrHelper does the
 * reflective work: it follows dotted property paths and writes a value only when it differs, with
 * layout suspended if the target is a Control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo;

namespace C1.Win.Calendar
{
    /// <summary>
    /// Static helpers that reach properties only by name through TypeDescriptor, so a target needs
    /// no compile-time type.
    /// </summary>
    internal static class VsrHelper
    {
        /// <summary>
        /// The target must expose a property named exactly VisualStyle that accepts the value; the
        /// descriptor lookup by name is case-sensitive.
        /// </summary>
        public static void SetVisualStyle(
            object target, VisualStyle value)
        {
            TypeDescriptor.GetProperties(target)["VisualStyle"].SetValue(target, value);
        }

        /// <summary>
        /// Applies each name/value pair to target, where a name may be a dotted path such as "A.B"
        /// that walks through nested property values; pairs whose path does not resolve are skipped
        /// without error, and values that already match are not written.
        /// </summary>
        public static void UpdateProperties(
            object target, params VsrHelper.NameValue[] nameValues)
        {
            // When the target is a Control, layout is suspended around all writes so the control
            // lays out once after the batch instead of after each property.
            var ctl = target as Control;
            // Root kept aside because target itself is reused as the walking cursor for each path.
            object tmpTarget = target;
            if (ctl != null)
                ctl.SuspendLayout();

            foreach (VsrHelper.NameValue nv in nameValues)
            {
                // Restart at the root, since the previous pair's walk may have left target
                // pointing at a nested object.
                target = tmpTarget;
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(target);
                // Example: "TitleFont.Size" gives two segments; a plain name such as "BackColor"
                // gives one.
                string[] names = nv.Name.Split('.');
                int index = 0;
                // Every segment but the last replaces target with that property's value and
                // reloads the descriptors, so after a full walk target is the object that owns the
                // final property.
                for (; index < names.Length; ++index)
                {
                    // A missing segment stops the walk early, leaving index below names.Length so
                    // the pair is ignored.
                    if (pdc[names[index]] == null)
                        break;
                    if (index < names.Length - 1)
                    {
                        // Descends one level; for "A.B", target becomes the value of A before B is
                        // looked up on it.
                        target = pdc[names[index]].GetValue(target);
                        pdc = TypeDescriptor.GetProperties(target);
                    }
                }

                // Reached only for a fully resolved path. Trace "A.B": index 0 finds A and
                // descends, index 1 finds B without descending, and the loop exits with index 2,
                // equal to the segment count.
                if (index == names.Length)
                {
                    // Writes only when the current value is null or not Equal to the new one, so
                    // unchanged values never trigger the setter; when both are null the setter
                    // still runs.
                    if (pdc[names[index - 1]].GetValue(target) == null ||
                        !pdc[names[index - 1]].GetValue(target).Equals(nv.Value))
                        pdc[names[index - 1]].SetValue(target, nv.Value);
                }
            }

            // Resumes the layout suspended above, letting the control apply the queued changes in
            // one pass.
            if (ctl != null)
                ctl.ResumeLayout();
        }

        /// <summary>
        /// Carries one property path and the value to assign to it, as consumed by
        /// UpdateProperties.
        /// </summary>
        public struct NameValue
        {
            /// <summary>
            /// Property name or dotted path, matched case-sensitively against the descriptor
            /// collection.
            /// </summary>
            public string Name;
            /// <summary>
            /// Value to assign; value types such as Color or int are boxed here and compared with
            /// Equals later.
            /// </summary>
            public object Value;

            public NameValue(string name, object value)
            {
                this.Name = name;
                this.Value = value;
            }
        }
    }

    /// <summary>
    /// Base renderer whose twenty style values start empty, null or at fixed defaults and are
    /// copied into, compared with and reset on a CalendarSettings. Subclasses give real values
    /// either by assigning them in their constructor, as VsrSystem does, or by overriding the
    /// getters, as VsrOffice does.
    /// </summary>
    internal class VsrCustom : IVsrCalendar, IDisposable
    {
        /// <summary>
        /// VsrOffice.SetVisualStyle compares against this to skip rebuilding its descriptor when
        /// the style is unchanged.
        /// </summary>
        public virtual VisualStyle VisualStyle { get; protected set; }
        /// <summary>
        /// Backs the values in VsrOffice; it stays null in this class and in VsrSystem, and Dispose
        /// releases it only when set.
        /// </summary>
        public virtual VisualStyleDescriptor Vsd { get; protected set; }

        /// <summary>
        /// Custom style: every color is Color.Empty and every font null, so UpdateProperties pushes
        /// these blank values into the settings; only DayNameLength 1, TitleHeight 0 and Clip
        /// scaling are concrete.
        /// </summary>
        public VsrCustom()
        {
            VisualStyle = VisualStyle.Custom;
            // These assignments use the inherited setters; in VsrOffice they fill backing fields
            // that its overridden getters never read.
            BackColor = Color.Empty;
            BackImage = null;
            BackImageScaling = ImageScaling.Clip;
            BorderColor = Color.Empty;
            ForeColor = Color.Empty;
            SelectionBackColor = Color.Empty;
            SelectionForeColor = Color.Empty;
            LineColor = Color.Empty;
            ArrowColor = Color.Empty;
            TodayBorderColor = Color.Empty;
            TrailingForeColor = Color.Empty;
            DayNamesColor = Color.Empty;
            TitleBackColor = Color.Empty;
            TitleForeColor = Color.Empty;
            DayNameLength = 1;
            TitleHeight = 0;
            Font = null;
            TitleFont = null;
            DayNamesFont = null;
            WeekNumbersFont = null;
        }

        /// <summary>
        /// Names of the properties a style controls; this list, the pairs in UpdateProperties and
        /// the cases in PropertyHasStyleValue must name the same twenty properties. A new array is
        /// built on every read, so a caller changing it does not affect the renderer.
        /// </summary>
        public virtual string[] StyledProperties
        {
            get
            {
                return new string[]
                {
            "BackColor",
            "BackImage",
            "BackImageScaling",
            "BorderColor",
            "ForeColor",
            "SelectionBackColor",
            "SelectionForeColor",
            "LineColor",
            "ArrowColor",
            "TodayBorderColor",
            "TrailingForeColor",
            "DayNamesColor",
            "TitleBackColor",
            "TitleForeColor",
            "DayNameLength",
            "TitleHeight",
            "Font",
            "TitleFont",
            "DayNamesFont",
            "WeekNumbersFont"
      };
            }
        }

        /// <summary>
        /// Copies every style value into cs by name through VsrHelper, which writes only values
        /// that differ and skips any name cs lacks; a null cs does nothing.
        /// </summary>
        public virtual void UpdateProperties(CalendarSettings cs)
        {
            if (cs == null)
                return;
            // Reads go through the getters, so in VsrOffice these are the descriptor's values,
            // while in VsrCustom Color.Empty and null fonts are written over whatever cs held.
            VsrHelper.UpdateProperties(
              cs,
              new VsrHelper.NameValue("BackColor", BackColor),
              new VsrHelper.NameValue("BackImage", BackImage),
              new VsrHelper.NameValue("BackImageScaling", BackImageScaling),
              new VsrHelper.NameValue("BorderColor", BorderColor),
              new VsrHelper.NameValue("ForeColor", ForeColor),
              new VsrHelper.NameValue("SelectionBackColor", SelectionBackColor),
              new VsrHelper.NameValue("SelectionForeColor", SelectionForeColor),
              new VsrHelper.NameValue("LineColor", LineColor),
              new VsrHelper.NameValue("ArrowColor", ArrowColor),
              new VsrHelper.NameValue("TodayBorderColor", TodayBorderColor),
              new VsrHelper.NameValue("TrailingForeColor", TrailingForeColor),
              new VsrHelper.NameValue("DayNamesColor", DayNamesColor),
              new VsrHelper.NameValue("TitleBackColor", TitleBackColor),
              new VsrHelper.NameValue("TitleForeColor", TitleForeColor),
              new VsrHelper.NameValue("DayNameLength", DayNameLength),
              new VsrHelper.NameValue("TitleHeight", TitleHeight),
              new VsrHelper.NameValue("Font", Font),
              new VsrHelper.NameValue("TitleFont", TitleFont),
              new VsrHelper.NameValue("DayNamesFont", DayNamesFont),
              new VsrHelper.NameValue("WeekNumbersFont", WeekNumbersFont));
        }

        /// <summary>
        /// Returns each cs property that still equals this style's value to the setting's own
        /// default, leaving values changed since the style was applied untouched. Example: if the
        /// style's ForeColor is black and cs.ForeColor is now red, ForeColor is kept; if it is
        /// still black, ResetForeColor runs. A null cs does nothing.
        /// </summary>
        public virtual void ResetProperties(CalendarSettings cs)
        {
            if (cs == null)
                return;
            // Color equality also compares name and known-color state, so a system color and a
            // plain color with the same ARGB do not count as equal.
            if (cs.BackColor == BackColor)
                cs.ResetBackColor();
            // Images and fonts have no equality operator, so == compares references and only the
            // very instance the style supplied counts as matching.
            if (cs.BackImage == BackImage)
                cs.ResetBackImage();
            if (cs.BackImageScaling == BackImageScaling)
                cs.ResetBackImageScaling();
            if (cs.BorderColor == BorderColor)
                cs.ResetBorderColor();
            if (cs.ForeColor == ForeColor)
                cs.ResetForeColor();
            if (cs.SelectionBackColor == SelectionBackColor)
                cs.ResetSelectionBackColor();
            if (cs.SelectionForeColor == SelectionForeColor)
                cs.ResetSelectionForeColor();
            if (cs.LineColor == LineColor)
                cs.ResetLineColor();
            if (cs.ArrowColor == ArrowColor)
                cs.ResetArrowColor();
            if (cs.TodayBorderColor == TodayBorderColor)
                cs.ResetTodayBorderColor();
            if (cs.TrailingForeColor == TrailingForeColor)
                cs.ResetTrailingForeColor();
            if (cs.DayNamesColor == DayNamesColor)
                cs.ResetDayNamesColor();
            if (cs.TitleBackColor == TitleBackColor)
                cs.ResetTitleBackColor();
            if (cs.TitleForeColor == TitleForeColor)
                cs.ResetTitleForeColor();
            if (cs.DayNameLength == DayNameLength)
                cs.ResetDayNameLength();
            if (cs.TitleHeight == TitleHeight)
                cs.ResetTitleHeight();
            // An equal but separately created font is kept, not reset, because this is a reference
            // comparison.
            if (cs.Font == Font)
                cs.ResetFont();
            if (cs.TitleFont == TitleFont)
                cs.ResetTitleFont();
            if (cs.DayNamesFont == DayNamesFont)
                cs.ResetDayNamesFont();
            if (cs.WeekNumbersFont == WeekNumbersFont)
                cs.ResetWeekNumbersFont();
        }

        /// <summary>
        /// Linear, case-sensitive search of StyledProperties; null or unknown names give false.
        /// </summary>
        public virtual bool IsStyledProperty(string propName)
        {
            // Guards subclasses whose StyledProperties returns null.
            if (StyledProperties != null)
            {
                foreach (string name in StyledProperties)
                {
                    if (name == propName)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tells whether value equals this style's value for the named property, with the same
        /// equality rules as ResetProperties. The value is cast straight to the property's type, so
        /// it must already be of that type; unknown names give false.
        /// </summary>
        public virtual bool PropertyHasStyleValue(string name, object value)
        {
            switch (name)
            {
                case "BackColor":
                    return (Color)value == BackColor;
                case "BackImage":
                    return (Image)value == BackImage;
                case "BackImageScaling":
                    return (ImageScaling)value == BackImageScaling;
                case "BorderColor":
                    return (Color)value == BorderColor;
                case "ForeColor":
                    return (Color)value == ForeColor;
                case "SelectionBackColor":
                    return (Color)value == SelectionBackColor;
                case "SelectionForeColor":
                    return (Color)value == SelectionForeColor;
                case "LineColor":
                    return (Color)value == LineColor;
                case "ArrowColor":
                    return (Color)value == ArrowColor;
                case "TodayBorderColor":
                    return (Color)value == TodayBorderColor;
                case "TrailingForeColor":
                    return (Color)value == TrailingForeColor;
                case "DayNamesColor":
                    return (Color)value == DayNamesColor;
                case "TitleBackColor":
                    return (Color)value == TitleBackColor;
                case "TitleForeColor":
                    return (Color)value == TitleForeColor;
                case "DayNameLength":
                    // Unboxing needs an exact int, so a boxed short or long throws
                    // InvalidCastException instead of comparing.
                    return (int)value == DayNameLength;
                case "TitleHeight":
                    return (int)value == TitleHeight;
                case "Font":
                    // Reference comparison, as for fonts in ResetProperties.
                    return (Font)value == Font;
                case "TitleFont":
                    return (Font)value == TitleFont;
                case "DayNamesFont":
                    return (Font)value == DayNamesFont;
                case "WeekNumbersFont":
                    return (Font)value == WeekNumbersFont;
                default:
                    return false;
            }
        }

        #region Public properties

        /// <summary>
        /// Gets the Background Color of the current Calendar.
        /// </summary>
        public virtual Color BackColor { get; protected set; }

        /// <summary>
        /// Gets the Image displayed in the background of the Calendar.
        /// </summary>
        public virtual Image BackImage { get; protected set; }

        /// <summary>
        /// Gets the BackImageScaling of the Calendar.
        /// </summary>
        public virtual ImageScaling BackImageScaling { get; protected set; }

        /// <summary>
        /// Gets the Border Color of the Calendar.
        /// </summary>
        public virtual Color BorderColor { get; protected set; }

        /// <summary>
        /// Gets the Fore Color of the Calendar.
        /// </summary>
        public virtual Color ForeColor { get; protected set; }

        /// <summary>
        /// Gets the background color of the selection.
        /// </summary>
        public virtual Color SelectionBackColor { get; protected set; }

        /// <summary>
        /// Gets the text color of the selection.
        /// </summary>
        public virtual Color SelectionForeColor { get; protected set; }

        /// <summary>
        /// Gets the color of lines between days in the Calendar.
        /// </summary>
        public virtual Color LineColor { get; protected set; }

        /// <summary>
        /// Gets the color of arrows in the Calendar.
        /// </summary>
        public virtual Color ArrowColor { get; protected set; }

        /// <summary>
        /// Gets the color of the border around today's date.
        /// </summary>
        public virtual Color TodayBorderColor { get; protected set; }

        /// <summary>
        /// Gets the color of dates from the trailing month in the Calendar.
        /// </summary>
        public virtual Color TrailingForeColor { get; protected set; }

        /// <summary>
        /// Gets the color of day names in the Calendar.
        /// </summary>
        public virtual Color DayNamesColor { get; protected set; }

        /// <summary>
        /// Gets the background color of the title in the Calendar.
        /// </summary>
        public virtual Color TitleBackColor { get; protected set; }

        /// <summary>
        /// Gets the foreground color of the title in the Calendar.
        /// </summary>
        public virtual Color TitleForeColor { get; protected set; }

        /// <summary>
        /// Gets the length of day names in the Calendar.
        /// </summary>
        public virtual int DayNameLength { get; protected set; }

        /// <summary>
        /// Gets the title height for the Calendar.
        /// </summary>
        public virtual int TitleHeight { get; protected set; }

        /// <summary>
        /// Gets the Font property for this Calendar.
        /// </summary>
        public virtual Font Font { get; protected set; }

        /// <summary>
        /// Gets the Font property for the Title.
        /// </summary>
        public virtual Font TitleFont { get; protected set; }

        /// <summary>
        /// Gets the Font property for the day names.
        /// </summary>
        public virtual Font DayNamesFont { get; protected set; }

        /// <summary>
        /// Gets the Font property for the WeekNumbers.
        /// </summary>
        public virtual Font WeekNumbersFont { get; protected set; }

        #endregion Public properties

        /// <summary>
        /// Only the disposing path releases anything; with disposing false nothing is freed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the descriptor, which frees the fonts it created.
                if (Vsd != null) Vsd.Dispose();
            }
        }

        /// <summary>
        /// GC.SuppressFinalize tells the runtime no finalization is needed once disposal has been
        /// done explicitly.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Office renderer: all twenty values are read from the current descriptor, so switching style
    /// only swaps Vsd and every getter reflects the new values at once.
    /// </summary>
    internal class VsrOffice : VsrCustom
    {
        /// <summary>
        /// The base constructor has already set VisualStyle to Custom, so this call always differs,
        /// builds the Office2010Blue descriptor and leaves Vsd non-null after construction.
        /// </summary>
        public VsrOffice()
        {
            SetVisualStyle(VisualStyle.Office2010Blue);
        }

        /// <summary>
        /// Builds the descriptor for the requested Office style unless that style is already
        /// active.
        /// </summary>
        public void SetVisualStyle(VisualStyle visualStyle)
        {
            // For the same style the existing descriptor and its fonts are kept, so repeated calls
            // do no work.
            if (VisualStyle != visualStyle)
            {
                switch (visualStyle)
                {
                    case VisualStyle.Office2007Blue:
                        // Each new descriptor runs ResetProperties in its constructor, so its
                        // colors and fonts exist before any getter reads them.
                        Vsd = new VsdOffice2007Blue();
                        break;

                    case VisualStyle.Office2007Silver:
                        Vsd = new VsdOffice2007Silver();
                        break;

                    case VisualStyle.Office2007Black:
                        Vsd = new VsdOffice2007Black();
                        break;

                    case VisualStyle.Office2010Blue:
                        Vsd = new VsdOffice2010Blue();
                        break;

                    case VisualStyle.Office2010Silver:
                        Vsd = new VsdOffice2010Silver();
                        break;

                    case VisualStyle.Office2010Black:
                        Vsd = new VsdOffice2010Black();
                        break;
                }

                // Recorded after the switch so the next call with the same style is skipped.
                VisualStyle = visualStyle;
            }
        }

        #region Public properties

        /// <summary>
        /// Every override below forwards to Vsd, so values follow the descriptor chosen by
        /// SetVisualStyle and any later change made to that descriptor.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return Vsd.BackColor;
            }
        }

        public override Image BackImage
        {
            get
            {
                return Vsd.BackImage;
            }
        }

        public override ImageScaling BackImageScaling
        {
            get
            {
                return Vsd.BackImageScaling;
            }
        }
        public override Color BorderColor
        {
            get
            {
                return Vsd.BorderColor;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return Vsd.ForeColor;
            }
        }

        public override Color SelectionBackColor
        {
            get
            {
                return Vsd.SelectionBackColor;
            }
        }

        public override Color SelectionForeColor
        {
            get
            {
                return Vsd.SelectionForeColor;
            }
        }

        public override Color LineColor
        {
            get
            {
                return Vsd.LineColor;
            }
        }

        public override Color ArrowColor
        {
            get
            {
                return Vsd.ArrowColor;
            }
        }

        public override Color TodayBorderColor
        {
            get
            {
                return Vsd.TodayBorderColor;
            }
        }

        public override Color TrailingForeColor
        {
            get
            {
                return Vsd.TrailingForeColor;
            }
        }

        public override Color DayNamesColor
        {
            get
            {
                return Vsd.DayNamesColor;
            }
        }

        public override Color TitleBackColor
        {
            get
            {
                return Vsd.TitleBackColor;
            }
        }

        public override Color TitleForeColor
        {
            get
            {
                return Vsd.TitleForeColor;
            }
        }

        /// <summary>
        /// The descriptor reset gives 1 here, unlike the 2 used by VsrSystem.
        /// </summary>
        public override int DayNameLength
        {
            get
            {
                return Vsd.DayNameLength;
            }
        }

        /// <summary>
        /// Descriptors reset this to 0 and LoadTheme does not change it.
        /// </summary>
        public override int TitleHeight
        {
            get
            {
                return Vsd.TitleHeight;
            }
        }

        /// <summary>
        /// Returns the descriptor's own Font instance; once the renderer is disposed that instance
        /// is disposed too, including where UpdateProperties copied it into the settings.
        /// </summary>
        public override Font Font
        {
            get
            {
                return Vsd.Font;
            }
        }

        public override Font TitleFont
        {
            get
            {
                return Vsd.TitleFont;
            }
        }

        public override Font DayNamesFont
        {
            get
            {
                return Vsd.DayNamesFont;
            }
        }

        public override Font WeekNumbersFont
        {
            get
            {
                return Vsd.WeekNumbersFont;
            }
        }

        #endregion Public properties
    }

    /// <summary>
    /// Renderer that follows the operating system's colors and the default control font instead of
    /// a descriptor.
    /// </summary>
    internal class VsrSystem : VsrCustom
    {
        /// <summary>
        /// The only font this renderer creates and owns: the default font's family and style at 6
        /// points. The field initializer runs before any constructor body, so it exists when
        /// assigned below.
        /// </summary>
        private Font _weekNumbersFont = new Font(
            SystemFonts.DefaultFont.FontFamily,
            6f,
            SystemFonts.DefaultFont.Style);

        public VsrSystem()
        {
            // Overwrites the values the base constructor set; most colors here are known system
            // colors, which compare unequal to plain ARGB colors in ResetProperties and
            // PropertyHasStyleValue.
            VisualStyle = VisualStyle.System;
            BackColor = SystemColors.Window;
            BackImage = null;
            BackImageScaling = ImageScaling.Clip;
            BorderColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            SelectionBackColor = SystemColors.Highlight;
            SelectionForeColor = SystemColors.HighlightText;
            LineColor = SystemColors.WindowText;
            ArrowColor = SystemColors.WindowText;
            TodayBorderColor = SystemColors.HotTrack;
            TrailingForeColor = SystemColors.GrayText;
            DayNamesColor = SystemColors.WindowText;
            // Transparent rather than Empty, so the title area has an explicit color value that
            // UpdateProperties writes into the settings.
            TitleBackColor = Color.Transparent;
            TitleForeColor = SystemColors.WindowText;
            // Two characters per day name, against 1 for the custom and Office styles.
            DayNameLength = 2;
            TitleHeight = 0;
            // Control.DefaultFont is shared by these three fonts and is not disposed here; only
            // the week-number font is.
            Font = Control.DefaultFont;
            TitleFont = Control.DefaultFont;
            DayNamesFont = Control.DefaultFont;
            WeekNumbersFont = _weekNumbersFont;
        }

        /// <summary>
        /// Runs base cleanup first, where Vsd is null, then releases the owned week-number font;
        /// clearing the field means a second call does nothing further.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && _weekNumbersFont != null)
            {
                _weekNumbersFont.Dispose();
                _weekNumbersFont = null;
            }
        }
    }
}

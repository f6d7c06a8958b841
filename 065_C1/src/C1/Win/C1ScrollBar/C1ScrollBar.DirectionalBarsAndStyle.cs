/*
 * Provides horizontal and vertical scroll bar subclasses and ScrollBarStyle, which holds four
 * keyed sets of constants, brush colors, colors and glyph images that together form a default
 * look. The two subclasses differ only in the flag passed to the C1ScrollBar constructor and in
 * their default size. The style passes itself to each set, and each set calls back
 * NotifyStyleChanged whenever a value really changes. Refresh clears and refills all four sets
 * inside a BeginUpdate/EndUpdate pair, so the many individual changes surface as a single
 * StyleChanged event. Glyph images are decoded from embedded base64 strings and handed to the
 * glyph set as owned, so that set disposes them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.C1ScrollBar
{
    public class C1HScrollBar : C1ScrollBar
    {
        /// <summary>
        /// Passes false to the base constructor, where C1VScrollBar passes true.
        /// </summary>
        public C1HScrollBar()
            : base(false)
        {
        }

        protected override Size DefaultSize
        {
            // 80 pixels long by the system horizontal scroll bar height thick, used when no
            // explicit size is given.
            get { return new Size(80, SystemInformation.HorizontalScrollBarHeight); }
        }
    }

    public class C1VScrollBar : C1ScrollBar
    {
        public C1VScrollBar()
            : base(true)
        {
        }

        protected override Size DefaultSize
        {
            // The system vertical scroll bar width thick by 80 pixels long.
            get { return new Size(SystemInformation.VerticalScrollBarWidth, 80); }
        }
    }




    /// <summary>
    /// Disposing frees the brushes, pens, colored glyph cache and owned images held by three of the
    /// sets; the constant set holds only integers and needs no cleanup.
    /// </summary>
    public class ScrollBarStyle : IDisposable
    {
        private StyleConstSet _constSet;
        private StyleBrushSet _brushSet;
        private StyleColorSet _colorSet;
        private StyleGlyphSet _glyphSet;

        /// <summary>
        /// Nesting depth of BeginUpdate calls; StyleChanged is raised only while it is 0. Example:
        /// Begin, Begin, End leaves 1 and raises nothing; the next End sets 0 and raises once.
        /// </summary>
        private int _updating;
        private event EventHandler _styleChanged;

        public ScrollBarStyle()
        {
            _constSet = new StyleConstSet(this);
            _brushSet = new StyleBrushSet(this);
            _colorSet = new StyleColorSet(this);
            _glyphSet = new StyleGlyphSet(this);
            // Runs before any handler can subscribe, so the initial fill reaches no outside
            // listener.
            Refresh();
        }

        #region -dispose and clear

        public void Dispose()
        {
            // suppress StyleChanged events
            _updating = 1000000;
            // free resources
            _brushSet.Clear();
            _colorSet.Clear();
            _glyphSet.Clear();
        }

        #endregion

        #region -sets/properties

        public StyleConstSet ConstSet
        {
            get { return _constSet; }
        }
        public StyleBrushSet BrushSet
        {
            get { return _brushSet; }
        }
        public StyleColorSet ColorSet
        {
            get { return _colorSet; }
        }
        public StyleGlyphSet GlyphSet
        {
            get { return _glyphSet; }
        }

        #endregion

        #region -events and notifications

        public event EventHandler StyleChanged
        {
            add { _styleChanged += value; }
            remove { _styleChanged -= value; }
        }
        public void BeginUpdate()
        {
            _updating++;
        }
        /// <summary>
        /// Only the outermost call raises StyleChanged, and it does so even if nothing changed in
        /// between. A counter of 1 or lower, including a negative one, is reset to 0 and notified;
        /// a call with the counter already at 0 does nothing.
        /// </summary>
        public void EndUpdate()
        {
            if (_updating > 1)
            {
                _updating--;
            }
            else if (_updating != 0)
            {
                _updating = 0;
                NotifyStyleChanged();
            }
        }

        /// <summary>
        /// Called by every set after a real change. While an update is open the change is dropped,
        /// not queued; the single notification from EndUpdate stands for all of them.
        /// </summary>
        internal void NotifyStyleChanged()
        {
            if (_updating == 0 && _styleChanged != null) {
                _styleChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region -theme management

        /// <summary>
        /// Resets every set to the built-in defaults, discarding any values customized earlier,
        /// because each Fill method clears its set first. The Begin/End pair turns dozens of
        /// per-entry notifications into one.
        /// </summary>
        public void Refresh()
        {
            BeginUpdate();
            FillConsts();
            FillBrushes();
            FillColors();
            FillGlyphs();
            EndUpdate();
        }

        /// <summary>
        /// Clear zeroes every constant without notifying, so any StyleConst not assigned below
        /// reads as 0. None of these values is negative, so the setter's clamp leaves them
        /// unchanged.
        /// </summary>
        private void FillConsts()
        {
            StyleConstSet constSet = ConstSet;
            constSet.Clear();
            constSet[StyleConst.ButtonSize] = 17;
            constSet[StyleConst.MinThumbSize] = 16;
            constSet[StyleConst.ThumbPaddingAlong] = 0;
            constSet[StyleConst.ThumbPaddingSide] = 0;
            constSet[StyleConst.MarginAlong] = 0;
            constSet[StyleConst.MarginInner] = 1;
            constSet[StyleConst.MarginOuter] = 1;

            constSet[StyleConst.SmallScrollInterval] = 50;
            constSet[StyleConst.LargeScrollInterval] = 50;
            constSet[StyleConst.FirstScrollDelay] = 500;
            constSet[StyleConst.AnimationDuration] = 250;
        }

        /// <summary>
        /// A state set to Color.Empty makes GetBrush return null, so that part gets no fill from
        /// this set. After Clear every entry is already Empty, so the Empty assignments change
        /// nothing and raise no notification. Horizontal and vertical keys receive identical colors
        /// pairwise.
        /// </summary>
        private void FillBrushes()
        {
            StyleBrushSet brushSet = BrushSet;
            brushSet.Clear();
            Color clr1 = Color.FromArgb(240, 240, 240);
            Color clr2 = Color.White;
            Color clr3 = Color.FromArgb(205, 205, 205);
            Color clr4 = Color.FromArgb(192, 192, 192);
            Color clr5 = Color.FromArgb(166, 166, 166);
            Color clr6 = Color.FromArgb(96, 96, 96);
            Color clr7 = Color.FromArgb(218, 218, 218);
            Color clr8 = Color.FromArgb(96, 96, 96);
            Color clrEmpty = Color.Empty;

            brushSet.SetColor(StyleBrush.HBackground, clr1);
            brushSet.SetColor(StyleBrush.VBackground, clr1);
            brushSet.SetColor(StyleBrush.HMarginInner, clr2);
            brushSet.SetColor(StyleBrush.VMarginInner, clr2);

            brushSet.SetColor(StyleBrush.HButtonNormal, clrEmpty);
            brushSet.SetColor(StyleBrush.VButtonNormal, clrEmpty);
            brushSet.SetColor(StyleBrush.HButtonHot, clr7);
            brushSet.SetColor(StyleBrush.VButtonHot, clr7);
            brushSet.SetColor(StyleBrush.HButtonPressed, clr8);
            brushSet.SetColor(StyleBrush.VButtonPressed, clr8);
            brushSet.SetColor(StyleBrush.HButtonDisabled, clrEmpty);
            brushSet.SetColor(StyleBrush.VButtonDisabled, clrEmpty);
            brushSet.SetColor(StyleBrush.HButtonHover, clrEmpty);
            brushSet.SetColor(StyleBrush.VButtonHover, clrEmpty);

            brushSet.SetColor(StyleBrush.HThumbNormal, clr3);
            brushSet.SetColor(StyleBrush.VThumbNormal, clr3);
            brushSet.SetColor(StyleBrush.HThumbHot, clr5);
            brushSet.SetColor(StyleBrush.VThumbHot, clr5);
            brushSet.SetColor(StyleBrush.HThumbPressed, clr6);
            brushSet.SetColor(StyleBrush.VThumbPressed, clr6);
            brushSet.SetColor(StyleBrush.HThumbHover, clr4);
            brushSet.SetColor(StyleBrush.VThumbHover, clr4);

            brushSet.SetColor(StyleBrush.HTrackNormal, clrEmpty);
            brushSet.SetColor(StyleBrush.VTrackNormal, clrEmpty);
            brushSet.SetColor(StyleBrush.HTrackHot, clrEmpty);
            brushSet.SetColor(StyleBrush.VTrackHot, clrEmpty);
            brushSet.SetColor(StyleBrush.HTrackPressed, clrEmpty);
            brushSet.SetColor(StyleBrush.VTrackPressed, clrEmpty);
            brushSet.SetColor(StyleBrush.HTrackDisabled, clrEmpty);
            brushSet.SetColor(StyleBrush.VTrackDisabled, clrEmpty);
            brushSet.SetColor(StyleBrush.HTrackHover, clrEmpty);
            brushSet.SetColor(StyleBrush.VTrackHover, clrEmpty);
        }

        /// <summary>
        /// Empty entries make GetPen and GetBrush return null, so no border or corner is drawn from
        /// this set. Hover reuses the normal color for both the arrow glyph and the thumb grip.
        /// </summary>
        private void FillColors()
        {
            StyleColorSet colorSet = ColorSet;
            colorSet.Clear();
            Color clr1 = Color.FromArgb(96, 96, 96);       // gray
            Color clr2 = Color.White;                      // white
            Color clr3 = Color.FromArgb(191, 191, 191);    // light gray
            Color clr4 = Color.FromArgb(32, 32, 32);       // dark gray
            Color clr5 = Color.FromArgb(121, 121, 121);
            Color clr6 = Color.FromArgb(48, 48, 48);
            Color clr7 = Color.White;                      // white
            Color clrEmpty = Color.Empty;

            colorSet[StyleColor.ArrowGlyphNormal] = clr1;
            colorSet[StyleColor.ArrowGlyphHot] = clr4;
            colorSet[StyleColor.ArrowGlyphPressed] = clr2;
            colorSet[StyleColor.ArrowGlyphDisabled] = clr3;
            colorSet[StyleColor.ArrowGlyphHover] = clr1;

            colorSet[StyleColor.ButtonBorderNormal] = clrEmpty;
            colorSet[StyleColor.ButtonBorderHot] = clrEmpty;
            colorSet[StyleColor.ButtonBorderPressed] = clrEmpty;
            colorSet[StyleColor.ButtonBorderDisabled] = clrEmpty;
            colorSet[StyleColor.ButtonBorderHover] = clrEmpty;

            colorSet[StyleColor.ButtonCornerNormal] = clrEmpty;
            colorSet[StyleColor.ButtonCornerHot] = clrEmpty;
            colorSet[StyleColor.ButtonCornerPressed] = clrEmpty;
            colorSet[StyleColor.ButtonCornerDisabled] = clrEmpty;
            colorSet[StyleColor.ButtonCornerHover] = clrEmpty;

            colorSet[StyleColor.ThumbBorderNormal] = clrEmpty;
            colorSet[StyleColor.ThumbBorderHot] = clrEmpty;
            colorSet[StyleColor.ThumbBorderPressed] = clrEmpty;
            colorSet[StyleColor.ThumbBorderHover] = clrEmpty;

            colorSet[StyleColor.ThumbCornerNormal] = clrEmpty;
            colorSet[StyleColor.ThumbCornerHot] = clrEmpty;
            colorSet[StyleColor.ThumbCornerPressed] = clrEmpty;
            colorSet[StyleColor.ThumbCornerHover] = clrEmpty;

            colorSet[StyleColor.ThumbGripNormal] = clr5;
            colorSet[StyleColor.ThumbGripHot] = clr6;
            colorSet[StyleColor.ThumbGripPressed] = clr7;
            colorSet[StyleColor.ThumbGripHover] = clr5;
        }

        /// <summary>
        /// Images are decoded again on every Refresh. Clear has just disposed the previously owned
        /// images, dropped their scans and emptied the colored cache, so glyphs recolored earlier
        /// are rebuilt from these new images on demand.
        /// </summary>
        private void FillGlyphs()
        {
            StyleGlyphSet glyphSet = GlyphSet;
            glyphSet.Clear();

            #region ** glyph images (as encoded): arrow left/right/up/down, vert grip, hrz grip

            const string arwup = "iVBORw0KGgoAAAANSUhEUgAAAAsAAAAJCAIAAABrBkF6AAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvwAADr8BOAVTJAAAABp0RVh0U29mdHdhcmUAUGFpbnQuTkVUIHYzLjUuMTFH80I3AAAAZUlEQVQoU22LUQHAIAgFaUADG1DIAiawAAUIYAtjWGrTPYd8eF/AHfQEeu+llL38nGJqZiainPM+fezCNYjRKqJOKWHwiKI2szGGiGBFRFHjKUaqiuFo4FGt9aIBolVcNZhRa+0FzQaz+OPB3oUAAAAASUVORK5CYII=";
            const string arwdn = "iVBORw0KGgoAAAANSUhEUgAAAAsAAAAJCAIAAABrBkF6AAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvwAADr8BOAVTJAAAABp0RVh0U29mdHdhcmUAUGFpbnQuTkVUIHYzLjUuMTFH80I3AAAAaklEQVQoU3XLCQ3AIBAF0XWAAxxgCAMowAAGEIALZGCKDllCNz0maQL9D6m1zp/GGK01oU/EHELIOS/xRjrzfwnn3AOdmUop0nu3yM4xRh4In0Xeez3ovAVZRGemLeggO9MtCJRS2hdtzgvEZ7P4xa3lqQAAAABJRU5ErkJggg==";
            const string arwlt = "iVBORw0KGgoAAAANSUhEUgAAAAkAAAALCAIAAAAiOzBMAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOwAAADsABataJCQAAABp0RVh0U29mdHdhcmUAUGFpbnQuTkVUIHYzLjUuMTFH80I3AAAAYUlEQVQoU3XPYRHAIAiAURrQwAYUooAJVoACBLCFMSy1IXrnmO77ybvjAO6YiFxeKSUYM4NHRK21ZR+wybQdrG5HsCDnPCCl9AYLaq2IOFhV59jrO/943nLk9cPOy6zAqg8n17P4xtMzWwAAAABJRU5ErkJggg==";
            const string arwrt = "iVBORw0KGgoAAAANSUhEUgAAAAkAAAALCAIAAAAiOzBMAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOwAAADsABataJCQAAABp0RVh0U29mdHdhcmUAUGFpbnQuTkVUIHYzLjUuMTFH80I3AAAAYElEQVQoU3XJWQ1AIQxE0TrAAQ4wVAMoeAZqAAG4qAxM9Q1LQthuMj9zKOf8tUTE1qiUEkKgFjOPu0XYi6uhKw9DJ09DYO995xjjYimlDs45VZ22AZ5hJ6BqV0D0AjP7ARB/s/gGqgunAAAAAElFTkSuQmCC";
            const string v_grip = "iVBORw0KGgoAAAANSUhEUgAAAAoAAAAJCAIAAACExCpEAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvAAADrwBlbxySQAAABp0RVh0U29mdHdhcmUAUGFpbnQuTkVUIHYzLjUuMTFH80I3AAAALklEQVQoU2XIwQkAIBDAsNt/aQUtGDCv0rnW8Xdcdlx2XHZcdlx2XHZcdlyvZzajo2uV71LwIgAAAABJRU5ErkJggg==";
            const string h_grip = "iVBORw0KGgoAAAANSUhEUgAAAAkAAAAKCAIAAADpZ+PpAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvAAADrwBlbxySQAAABp0RVh0U29mdHdhcmUAUGFpbnQuTkVUIHYzLjUuMTFH80I3AAAAGklEQVQoU2MgF/zHDfDKkQug+rEB6tvHwAAA2W5rlQaSFQsAAAAASUVORK5CYII=";

            #endregion

            // Passing owns = true hands each bitmap to the set, which disposes it on the next
            // Clear or replacement. The slots are empty after Clear, so each call notifies, but
            // Refresh's open update swallows the notification.
            glyphSet.Update(StyleGlyph.ArrowLeft, ImageFromBase64(arwlt), true);
            glyphSet.Update(StyleGlyph.ArrowRight, ImageFromBase64(arwrt), true);
            glyphSet.Update(StyleGlyph.ArrowUp, ImageFromBase64(arwup), true);
            glyphSet.Update(StyleGlyph.ArrowDown, ImageFromBase64(arwdn), true);
            glyphSet.Update(StyleGlyph.HThumbGrip, ImageFromBase64(v_grip), true);
            glyphSet.Update(StyleGlyph.VThumbGrip, ImageFromBase64(h_grip), true);
        }
        /// <summary>
        /// Convert.FromBase64String throws FormatException on malformed text. The stream is
        /// disposed after the Bitmap is built, and the caller owns the returned image.
        /// </summary>
        private static Image ImageFromBase64(string s)
        {
            byte[] bytes = Convert.FromBase64String(s);
            MemoryStream mstr = new MemoryStream(bytes);
            Image img = new Bitmap(mstr);
            mstr.Dispose();
            return img;
        }
        #endregion
    }
}

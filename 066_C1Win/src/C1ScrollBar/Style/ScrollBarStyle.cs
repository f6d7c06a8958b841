/*
 * Builds a scroll bar's default look from four setting collections (integer constants, brushes,
 * colors and glyph images) and raises StyleChanged when any of them changes. Each collection
 * receives this style and calls NotifyChanged after an effective change. BeginUpdate and EndUpdate
 * keep a nesting counter that holds back those notifications and raises a single one at the end.
 * Refresh clears every collection and writes fixed defaults inside such a block. Dispose empties
 * the brush, color and glyph collections, releasing the GDI+ objects they hold, and pins the
 * counter high so no further events fire.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.C1ScrollBar.Style
{
	/// <summary>
	/// Represents a complete collection of settings that can be used to style a <see cref="IScrollBarStyleProvider"/>.
	/// </summary>
	public class ScrollBarStyle : IDisposable
	{
		/// <summary>
		/// The four collections are created once in the constructor and never replaced, so the
		/// getters below always return the same instances.
		/// </summary>
		private StyleConstSet _constSet;
		private StyleBrushSet _brushSet;
		private StyleColorSet _colorSet;
		private StyleGlyphSet _glyphSet;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; StyleChanged is raised only while it is 0.
		/// </summary>
		private int _lockCounter;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScrollBarStyle"/> class with a preset default style.
		/// </summary>
		public ScrollBarStyle()
		{
			// The collections must exist before Refresh runs, because the reset methods write
			// through the ConstSet, BrushSet, ColorSet and GlyphSet properties.
			_constSet = new StyleConstSet(this);
			_brushSet = new StyleBrushSet(this);
			_colorSet = new StyleColorSet(this);
			_glyphSet = new StyleGlyphSet(this);

			// No handler can be attached yet, so the notification raised by Refresh's EndUpdate
			// reaches no one.
			Refresh();
		}

		/// <summary>
		/// Frees the resources used by this <see cref="ScrollBarStyle"/>.
		/// </summary>
		public void Dispose()
		{
			// A very large counter keeps NotifyChanged silent during and after disposal, and a
			// later BeginUpdate/EndUpdate pair only moves it by one, so the event does not resume;
			// ConstSet is left untouched.
			_lockCounter = 1000000;

			_brushSet.ResetAll();
			_colorSet.ClearAll();
			_glyphSet.ResetAll();
		}

		/// <summary>
		/// Returns a <see cref="StyleConstSet"/> object that can be used to get or set style constant values.
		/// </summary>
		public StyleConstSet ConstSet
		{
			get { return _constSet; }
		}
		
		/// <summary>
		/// Returns a <see cref="StyleBrushSet"/> object that can be used to get or set style brushes.
		/// </summary>
		public StyleBrushSet BrushSet
		{
			get { return _brushSet; }
		}

		/// <summary>
		/// Returns a <see cref="StyleColorSet"/> object that can be used to get or set style colors.
		/// </summary>
		public StyleColorSet ColorSet
		{
			get { return _colorSet; }
		}

		/// <summary>
		/// Returns a <see cref="StyleGlyphSet"/> object that can be used to get or set style glyphs.
		/// </summary>
		public StyleGlyphSet GlyphSet
		{
			get { return _glyphSet; }
		}

		/// <summary>
		/// Occurs when any style settings in this <see cref="ScrollBarStyle"/> have changed.
		/// </summary>
		public event EventHandler StyleChanged;

		/// <summary>
		/// Suspends raising the <see cref="StyleChanged"/> event until the <see cref="EndUpdate"/> method is called.
		/// </summary>
		public void BeginUpdate()
		{
			_lockCounter++;
		}

		/// <summary>
		/// Resumes raising the <see cref="StyleChanged"/> event after having suspended it 
		/// by the <see cref="BeginUpdate"/> method being called, and raises the event if necessary.
		/// </summary>
		public void EndUpdate()
		{
			// Trace: after two nested BeginUpdate calls the counter is 2; the inner EndUpdate
			// drops it to 1 and returns, and the outer one sets it to 0 and raises StyleChanged
			// even if nothing changed. An unmatched EndUpdate at 0 does nothing.
			if (_lockCounter > 1)
			{
				_lockCounter--;
				return;
			}

			if (_lockCounter != 0)
			{
				_lockCounter = 0;
				NotifyChanged();
			}
		}

		internal void NotifyChanged()
		{
			// The collections call this after each effective change; while an update is open the
			// change is dropped here and covered by the single notification that EndUpdate raises.
			if (_lockCounter == 0 && StyleChanged != null)
			{
				StyleChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Restores all style settings to their default values.
		/// </summary>
		public void Refresh()
		{
			// Wrapping the resets makes the many setter calls below raise one StyleChanged instead
			// of one per changed value.
			BeginUpdate();
			ResetConsts();
			ResetBrushes();
			ResetColors();
			ResetGlyphs();
			EndUpdate();
		}
		
		private void ResetConsts()
		{
			// Zeroing first means any StyleConst not assigned below stays 0; ClearValues itself
			// does not notify.
			ConstSet.ClearValues();

			ConstSet[StyleConst.ButtonSize] = 16;
			ConstSet[StyleConst.MinThumbSize] = 18;
			ConstSet[StyleConst.ThumbPaddingAlong] = 0;
			ConstSet[StyleConst.ThumbPaddingAside] = 0;
			ConstSet[StyleConst.MarginAlong] = 0;
			ConstSet[StyleConst.MarginInner] = 1;
			ConstSet[StyleConst.MarginOuter] = 1;

			ConstSet[StyleConst.ArrowScrollInterval] = 50;
			ConstSet[StyleConst.TrackScrollInterval] = 50;
			ConstSet[StyleConst.FirstScrollDelay] = 500;

			ConstSet[StyleConst.AnimationDuration] = 250;
		}

		private void ResetBrushes()
		{
			// ResetAll drops every color and source and disposes cached brushes without notifying.
			// Each SetColor below that differs from Color.Empty then stores its value and calls
			// NotifyChanged, which the open update holds back.
			BrushSet.ResetAll();

			// These are fixed RGB values rather than system colors, so the default look does not
			// follow the Windows color scheme.
			var formBackColor = Color.FromArgb(240, 240, 240);
			var controlLightLight = Color.White;
			var controlLight = Color.FromArgb(205, 205, 205);
			var controlLightLightLight = Color.FromArgb(192, 192, 192);
			var mouseOverColor = Color.FromArgb(166, 166, 166);
			var pressedColor = Color.FromArgb(96, 96, 96);
			var controlColor = Color.FromArgb(218, 218, 218);
			var controlText = Color.FromArgb(96, 96, 96);

			// Color.Empty leaves a brush slot with no color, so StyleBrushSet.GetBrush returns
			// null for it unless a brush or source is set later; right after ResetAll these calls
			// change nothing and do not notify.
			var transparent = Color.Empty;

			BrushSet.SetColor(StyleBrush.HBackground, formBackColor);
			BrushSet.SetColor(StyleBrush.VBackground, formBackColor);
			BrushSet.SetColor(StyleBrush.HMarginInner, controlLightLight);
			BrushSet.SetColor(StyleBrush.VMarginInner, controlLightLight);

			BrushSet.SetColor(StyleBrush.HButtonNormal, transparent);
			BrushSet.SetColor(StyleBrush.VButtonNormal, transparent);
			BrushSet.SetColor(StyleBrush.HButtonHot, controlColor);
			BrushSet.SetColor(StyleBrush.VButtonHot, controlColor);
			BrushSet.SetColor(StyleBrush.HButtonPressed, controlText);
			BrushSet.SetColor(StyleBrush.VButtonPressed, controlText);
			BrushSet.SetColor(StyleBrush.HButtonDisabled, transparent);
			BrushSet.SetColor(StyleBrush.VButtonDisabled, transparent);

			BrushSet.SetColor(StyleBrush.HButtonHover, transparent);
			BrushSet.SetColor(StyleBrush.VButtonHover, transparent);

			BrushSet.SetColor(StyleBrush.HThumbNormal, controlLight);
			BrushSet.SetColor(StyleBrush.VThumbNormal, controlLight);
			BrushSet.SetColor(StyleBrush.HThumbHot, mouseOverColor);
			BrushSet.SetColor(StyleBrush.VThumbHot, mouseOverColor);
			BrushSet.SetColor(StyleBrush.HThumbPressed, pressedColor);
			BrushSet.SetColor(StyleBrush.VThumbPressed, pressedColor);
			BrushSet.SetColor(StyleBrush.HThumbHover, controlLightLightLight);
			BrushSet.SetColor(StyleBrush.VThumbHover, controlLightLightLight);

			BrushSet.SetColor(StyleBrush.HTrackNormal, transparent);
			BrushSet.SetColor(StyleBrush.VTrackNormal, transparent);
			BrushSet.SetColor(StyleBrush.HTrackHot, transparent);
			BrushSet.SetColor(StyleBrush.VTrackHot, transparent);
			BrushSet.SetColor(StyleBrush.HTrackPressed, transparent);
			BrushSet.SetColor(StyleBrush.VTrackPressed, transparent);
			BrushSet.SetColor(StyleBrush.HTrackDisabled, transparent);
			BrushSet.SetColor(StyleBrush.VTrackDisabled, transparent);

			BrushSet.SetColor(StyleBrush.HTrackHover, transparent);
			BrushSet.SetColor(StyleBrush.VTrackHover, transparent);
		}

		private void ResetColors()
		{
			// ClearAll empties the colors and disposes cached pens and brushes, so an Empty entry
			// below makes GetPen and GetBrush return null for that color.
			ColorSet.ClearAll();

			var controlText = Color.FromArgb(96, 96, 96);
			var highlightText = Color.White;
			var grayText = Color.FromArgb(191, 191, 191);
			var windowText = Color.FromArgb(32, 32, 32);
			var native1 = Color.FromArgb(121, 121, 121);
			var native2 = Color.FromArgb(48, 48, 48);
			var white = Color.White;
			var transparent = Color.Empty;

			ColorSet[StyleColor.ArrowGlyphNormal] = controlText;
			ColorSet[StyleColor.ArrowGlyphHot] = windowText;
			ColorSet[StyleColor.ArrowGlyphPressed] = highlightText;
			ColorSet[StyleColor.ArrowGlyphDisabled] = grayText;
			ColorSet[StyleColor.ArrowGlyphHover] = controlText;

			ColorSet[StyleColor.ButtonBorderNormal] = transparent;
			ColorSet[StyleColor.ButtonBorderHot] = transparent;
			ColorSet[StyleColor.ButtonBorderPressed] = transparent;
			ColorSet[StyleColor.ButtonBorderDisabled] = transparent;
			ColorSet[StyleColor.ButtonBorderHover] = transparent;

			ColorSet[StyleColor.ButtonCornerNormal] = transparent;
			ColorSet[StyleColor.ButtonCornerHot] = transparent;
			ColorSet[StyleColor.ButtonCornerPressed] = transparent;
			ColorSet[StyleColor.ButtonCornerDisabled] = transparent;
			ColorSet[StyleColor.ButtonCornerHover] = transparent;

			ColorSet[StyleColor.ThumbBorderNormal] = transparent;
			ColorSet[StyleColor.ThumbBorderHot] = transparent;
			ColorSet[StyleColor.ThumbBorderPressed] = transparent;
			ColorSet[StyleColor.ThumbBorderHover] = transparent;

			ColorSet[StyleColor.ThumbCornerNormal] = transparent;
			ColorSet[StyleColor.ThumbCornerHot] = transparent;
			ColorSet[StyleColor.ThumbCornerPressed] = transparent;
			ColorSet[StyleColor.ThumbCornerHover] = transparent;

			ColorSet[StyleColor.ThumbGripNormal] = native1;
			ColorSet[StyleColor.ThumbGripHot] = native2;
			ColorSet[StyleColor.ThumbGripPressed] = white;
			ColorSet[StyleColor.ThumbGripHover] = native1;
		}

		private void ResetGlyphs()
		{
			// ResetAll disposes the cached tinted glyphs and every glyph the set owns before the
			// defaults are loaded.
			GlyphSet.ResetAll();
			
			// Each string holds base64-encoded image data, which LoadImage turns into a Bitmap.
			var arrowDown =
				"iVBORw0KGgoAAAANSUhEUgAAAAkAAAAICAIAAACkr0LiAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvgAADr4B6kKxwAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAADdJREFUGFd1jEEOACAIw/j/pydIMSixF5YCM/0xh3gTiwRRYA/o54M0c1yOEmQOB93LmZu+kLQATO2GepIILHMAAAAASUVORK5CYII=";
			var arrowLeft =
				"iVBORw0KGgoAAAANSUhEUgAAAAgAAAAJCAIAAACAMfp5AAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvgAADr4B6kKxwAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAADpJREFUGFd1y8ENAEAIAkH7b9pDFxI/Nx8FY/VRMTuVuNt2okcQZb+CCq7ERfw/PIIoZwtHBnzRrfsB2TeGeg4uqtIAAAAASUVORK5CYII=";
			var arrowRight =
				"iVBORw0KGgoAAAANSUhEUgAAAAgAAAAJCAIAAACAMfp5AAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvgAADr4B6kKxwAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAADtJREFUGFddjUESADAExPz/09st0VG5YDMISdG4fzBghhtdw1ilwKT7hMEYgoRobZCtH2TjQG41FV2kA1+/hnrDgyTyAAAAAElFTkSuQmCC";
			var arrowUp =
				"iVBORw0KGgoAAAANSUhEUgAAAAkAAAAICAIAAACkr0LiAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOvgAADr4B6kKxwAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAADRJREFUGFd1ijESACAIw/r/T1fUwMFAFmyi3JDm5L7wYVdDJ8getjd/A3aBTrABYrKGi30AZY6GejqqMUoAAAAASUVORK5CYII=";
			// Passing owns as true hands the new bitmaps to the glyph set, which disposes them
			// when they are replaced or reset.
			GlyphSet.Update(StyleGlyph.ArrowLeft, LoadImage(arrowLeft), true);
			GlyphSet.Update(StyleGlyph.ArrowRight, LoadImage(arrowRight), true);
			GlyphSet.Update(StyleGlyph.ArrowUp, LoadImage(arrowUp), true);
			GlyphSet.Update(StyleGlyph.ArrowDown, LoadImage(arrowDown), true);

			var hThumbGrip =
				"iVBORw0KGgoAAAANSUhEUgAAAAoAAAAJCAIAAACExCpEAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOuwAADrsBx/jUNgAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAABdJREFUKFNjAIIFCxb8BwNM9siUXrAAAO94njXuNqKFAAAAAElFTkSuQmCC";
			var vThumbGrip =
				"iVBORw0KGgoAAAANSUhEUgAAAAkAAAAKCAIAAADpZ+PpAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOuwAADrsBx/jUNgAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj3wAAAB5JREFUKFNjwAcW4AYM/3EDvHL4ANRsbIC+9i1YAADFpZ41SsoYdAAAAABJRU5ErkJggg==";
			GlyphSet.Update(StyleGlyph.HThumbGrip, LoadImage(hThumbGrip), true);
			GlyphSet.Update(StyleGlyph.VThumbGrip, LoadImage(vThumbGrip), true);
		}

		private static Image LoadImage(string base64)
		{
			// A GDI+ Bitmap built from a stream needs that stream kept open for its lifetime, so
			// the image is copied into a second Bitmap before the stream and the first Bitmap are
			// disposed. Malformed base64 makes Convert.FromBase64String throw.
			var ms = new MemoryStream(Convert.FromBase64String(base64));

			var src = new Bitmap(ms);
			var img = (Image)new Bitmap(src);
			src.Dispose();
			ms.Dispose();

			return img;
		}
	}
}

/*
 * Exposes a style's border as editable properties. Each getter reads the BorderBase held in the
 * style's Border attribute. Each setter builds a replacement border from the current kind, margins
 * and color with one value changed, stores it on the style, and raises BorderChanged. Border
 * objects are not edited in place: SetBorderType, SetBorderMargins and SetBorderColor all pass
 * through CreateBorder, which clears the cached border so the next GetBorder reads the new one
 * back from the style.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using C1.Win.C1List;
using LocalizedDescription = C1.Util.Localization.bf;

namespace C1.Win.C1List {

	[TypeConverter(typeof(C1.Win.C1List.GenericTypeConverter))]
	public class CellBorders {
		/// <summary>
		/// The style is where the border is both read and written. Style2.GetAttribute falls back
		/// to the parent and then the context's base style, so reads can see an inherited border
		/// until a setter stores one on this style.
		/// </summary>
		private C1.Win.C1List.Styles.Style2 style = null;
		/// <summary>
		/// Cached result of the last GetBorder. It stays null until the first read and is reset by
		/// CreateBorder.
		/// </summary>
		private C1.Win.C1List.Styles.Borders.BorderBase border = null;
		private ListActionHandler borderChanged = null;
		internal CellBorders(C1.Win.C1List.Styles.Style2 style) {
			this.style = style; 
		}
		/// <summary>
		/// Copies the border currently visible on style a, which may be inherited, into a new
		/// border set directly on a.
		/// </summary>
		internal CellBorders CreateForStyle(C1.Win.C1List.Styles.Style2 a) {
			CellBorders r = new CellBorders(a);
			r.InitBorder();
			return r;
		}
		private void OnBorderChanged() {
			if (borderChanged != null) {
				borderChanged(this, new EventArgs());
			}
		}
		/// <summary>
		/// Reads the attribute only once; later calls return the cached object until CreateBorder
		/// clears it.
		/// </summary>
		internal C1.Win.C1List.Styles.Borders.BorderBase GetBorder() {
			if (border == null) {
				border = (C1.Win.C1List.Styles.Borders.BorderBase)style.GetAttribute(C1.Win.C1List.Styles.AttributeFlags.Border);
			}
			return border;
		}
		private void InitBorder() {
			C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
			ApplyBorder(r);
		}
		private void ApplyBorder(C1.Win.C1List.Styles.Borders.BorderBase a) {
			CreateBorder(a.Kind, a.GetMargins(), a.GetColor());
		}
		private void SetBorderType(BorderTypeEnum a) {
			C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
			CreateBorder(a, r.GetMargins(), r.GetColor());
		}
		private void SetBorderMargins(Margins a) {
			C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
			CreateBorder(r.Kind, a, r.GetColor());
		}
		private void SetBorderColor(System.Drawing.Color a) {
			C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
			CreateBorder(r.Kind, r.GetMargins(), a);
		}

		internal event ListActionHandler BorderChanged
		{
			add { borderChanged += value; }
			remove { borderChanged -= value; }
		}
		
		/// <summary>
		/// Only Flat, RaisedBevel and InsetBevel use the margins b and color c. Raised, Inset,
		/// Groove and Fillet build fixed shapes one pixel per layer, and None builds a BorderBase
		/// with zero margins and no brush.
		/// </summary>
		private void CreateBorder(BorderTypeEnum a, Margins b, System.Drawing.Color c) {
			// Clearing the cache first makes the next GetBorder fetch the border stored below
			// instead of the replaced one.
			border = null;
			C1.Win.C1List.Styles.Borders.BorderBase r = null;
			switch (a) {
				case BorderTypeEnum.None:
					r = new C1.Win.C1List.Styles.Borders.BorderBase();
					break;
				case BorderTypeEnum.Flat:
					r = new C1.Win.C1List.Styles.Borders.FlatBorder(c, b.Left, b.Right, b.Top, b.Bottom);
					break;
				case BorderTypeEnum.Raised:
					r = new C1.Win.C1List.Styles.Borders.RaisedBorder();
					break;
				case BorderTypeEnum.Inset:
					r = new C1.Win.C1List.Styles.Borders.InsetBorder();
					break;
				case BorderTypeEnum.Groove:
					r = new C1.Win.C1List.Styles.Borders.GrooveBorder();
					break;
				case BorderTypeEnum.Fillet:
					r = new C1.Win.C1List.Styles.Borders.FilletBorder();
					break;
				case BorderTypeEnum.RaisedBevel:
					r = new C1.Win.C1List.Styles.Borders.RaisedBevelBorder(c, b.Left, b.Right, b.Top, b.Bottom);
					break;
				case BorderTypeEnum.InsetBevel:
					r = new C1.Win.C1List.Styles.Borders.InsetBevelBorder(c, b.Left, b.Right, b.Top, b.Bottom);
					break;
			}
			// SetAttribute marks Border as set on this style, so later GetAttribute calls return r
			// rather than an inherited value.
			style.SetAttribute(C1.Win.C1List.Styles.AttributeFlags.Border, r);
		}

		/// <summary>
		/// The null check guards against a null Border attribute.
		/// </summary>
		internal void PaintBorder(System.Drawing.Graphics a, System.Drawing.Rectangle b) {
			C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
			if (r != null) r.Paint(a, b);
		}

		public BorderTypeEnum BorderType {
			get {
				C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
				return r.Kind;
			}
			set {
				C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
				// Unchanged values return early, so no BorderChanged event is raised.
				if (r.Kind != value) {
					SetBorderType(value);
					OnBorderChanged();
				}
			}
		}
		[
		LocalizedDescription("Sets or retrieves the width of the left border.")
		]
		public int Left {
			get {
				return GetBorder().GetMargins().Left;
			}
			set {
				C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
				// GetMargins returns a copy, so editing e changes nothing until SetBorderMargins
				// stores a new border.
				Margins e = r.GetMargins();
				// Width changes are ignored for the None kind. Otherwise a new border object
				// is stored on the style.
				if (e.Left != value && r.Kind != BorderTypeEnum.None) {
					e.Left = value;
					// On the Raised kind, setting Left to 3 still builds a new RaisedBorder, whose
					// margins stay 1,1,1,1. Left then reads back as 1, yet BorderChanged is
					// raised.
					SetBorderMargins(e);
					OnBorderChanged();
				}
			}
		}
		[
		LocalizedDescription("Sets or retrieves the width of the right border.")
		]
		public int Right {
			get {
				return GetBorder().GetMargins().Right;
			}
			set {
				C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
				Margins e = r.GetMargins();
				if (e.Right != value && r.Kind != BorderTypeEnum.None) {
					e.Right = value;
					SetBorderMargins(e);
					OnBorderChanged();
				}
			}
		}
		[
		LocalizedDescription("Sets or retrieves the width of the top border.")
		]
		public int Top {
			get {
				return GetBorder().GetMargins().Top;
			}
			set {
				C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
				Margins e = r.GetMargins();
				if (e.Top != value && r.Kind != BorderTypeEnum.None) {
					e.Top = value;
					SetBorderMargins(e);
					OnBorderChanged();
				}
			}
		}
		[
		LocalizedDescription("Sets or retrieves the width of the bottom border.")
		]
		public int Bottom {
			get {
				return GetBorder().GetMargins().Bottom;
			}
			set {
				C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
				Margins e = r.GetMargins();
				if (e.Bottom != value && r.Kind != BorderTypeEnum.None) {
					e.Bottom = value;
					SetBorderMargins(e);
					OnBorderChanged();
				}
			}
		}
		[
		LocalizedDescription("Sets or retrieves the color of the border.")
		]
		public System.Drawing.Color Color {
			get {
				return GetBorder().GetColor();
			}
			set {
				C1.Win.C1List.Styles.Borders.BorderBase r = GetBorder();
				// Borders built without a brush, such as Raised, report Color.Empty here. Any
				// other value therefore counts as a change, even though CreateBorder ignores color
				// for that kind.
				if (r.GetColor() != value) {
					// The colour change builds a new border object stored on this style.
					SetBorderColor(value);
					OnBorderChanged();
				}
			}
		}
	}
}

#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
#endif
using System;
using System.Collections.ObjectModel;

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	internal struct RequestedSplitPosition
	{
		public double Position;
		public Break Break;
		public double AfterPosition;

		/// <summary>
		/// brk must not be null, since its position is read.
		/// </summary>
		public RequestedSplitPosition(Break brk, double afterPosition)
		{
			Break = brk;
			Position = Break.Position;
			AfterPosition = afterPosition;
		}

		public RequestedSplitPosition(double position, double afterPosition)
		{
			Position = position;
			Break = null;
			AfterPosition = afterPosition;
		}
	}

	internal class SplitContext
	{
		class KeepTogetherEntry
		{
			public RenderObject ID;
			public bool IgnoreKeepTogether;
		}

		class KeepTogetherEntries : KeyedCollection<RenderObject, KeepTogetherEntry>
		{
			protected override RenderObject GetKeyForItem(KeepTogetherEntry item)
			{
				return item.ID;
			}

			public new bool TryGetValue(RenderObject id, out KeepTogetherEntry value)
			{
				// The collection's lookup dictionary can be null while it is empty.
				if (Dictionary == null)
				{
					value = null;
					return false;
				}
				return Dictionary.TryGetValue(id, out value);
			}
		}

		KeepTogetherEntries _keepTogetherEntries;
		public BraneLia Report;

		public SplitContext(BraneLia report)
		{
			Report = report;

			_keepTogetherEntries = new KeepTogetherEntries();
		}

		public bool HasKeepTogether()
		{
			foreach (var ktEntry in _keepTogetherEntries)
			{
				if (!ktEntry.IgnoreKeepTogether)
					return true;
			}
			return false;
		}

		public void DisableKeepTogether()
		{
			foreach (var ktEntry in _keepTogetherEntries)
			{
				ktEntry.IgnoreKeepTogether = true;
			}
		}

		public bool IsKeepTogetherIgnored(RenderObject id)
		{
			KeepTogetherEntry entry;
			return (_keepTogetherEntries.TryGetValue(id, out entry)
			  && entry.IgnoreKeepTogether);
		}

		/// <summary>
		/// An existing entry keeps its ignored flag, so re-adding never re-enables it.
		/// </summary>
		public void AddKeepTogether(RenderObject id)
		{
			if (! _keepTogetherEntries.Contains(id))
			{
				_keepTogetherEntries.Add(new KeepTogetherEntry
				{
					ID = id,
					IgnoreKeepTogether = false
				});
			}
		}

		/// <summary>
		/// The entry is created already ignored, so a later AddKeepTogether for this id stays
		/// ignored.
		/// </summary>
		public void IgnoreKeepTogetherFor(RenderObject id)
		{
			KeepTogetherEntry entry;
			if (!_keepTogetherEntries.TryGetValue(id, out entry))
			{
				entry = new KeepTogetherEntry
				{
					ID = id,
				};
				_keepTogetherEntries.Add(entry);
			}
			entry.IgnoreKeepTogether = true;
		}
	}

	internal class SplitPositionBase
	{
		public double Position;

		protected SplitPositionBase()
		{
		}
	}

	abstract class StyleKeyBase
	{
		public abstract void BuildStyle(Style style);

		protected static void ApplyFont(Font font, Style style)
		{
			style.FontName = font.Name;
			style.FontStyle = font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal;
			style.FontWeight = font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal;
			var decor = C1TextDecoration.None;
			if (font.Strikeout)
				decor |= C1TextDecoration.Strikeout;
			if (font.Underline)
				decor |= C1TextDecoration.Underline;
			style.TextDecoration = decor;
			style.FontSize = font.Size;
		}
	}

	class StyleKey : StyleKeyBase
	{
		public Border Border;
		public C1Brush Background;

		public override int GetHashCode()
		{
			return (Border.GetHashCodeInt() & Background.GetHashCodeInt());
		}

		public override bool Equals(object obj)
		{
			var key = obj as StyleKey;
			if (key == null)
			{
				return false;
			}
			return
			  (VisualPrimitive.Compare(Border, key.Border)
				&& VisualPrimitive.Compare(Background, key.Background));
		}

		public override void BuildStyle(Style style)
		{
			// The key's border and brush are replaced by clones, and the style takes those same
			// clones. A solid brush becomes BackColor, and any other brush is kept as Brush.
			Border = (Border)Border.Clone();
			Background = (C1Brush)Background.Clone();
			style.Borders = Border;
			C1SolidBrush brush = Background as C1SolidBrush;
			if (brush != null)
				style.BackColor = brush.Color;
			else
				style.Brush = Background;
		}
	}

	class StyleCache
	{
		Style _style;
		StyleCollection _styleCollection;
		System.Collections.Generic.Dictionary<StyleKeyBase, Style> _items;

		public StyleCache(StyleCollection styleCollection)
		{
			_styleCollection = styleCollection;
			_items = new System.Collections.Generic.Dictionary<StyleKeyBase, Style>();
		}

		public void ResetStyle()
		{
			_style = null;
		}

		/// <summary>
		/// Equal keys share one cached style. Style then returns the found or built style until
		/// ResetStyle clears it.
		/// </summary>
		public void BuildStyle(StyleKeyBase key)
		{
			if (!_items.TryGetValue(key, out _style))
			{
				_style = new Style
				{
					Owner = _styleCollection
				};
				key.BuildStyle(_style);
				_items.Add(key, _style);
			}
		}

		public Style Style
		{
			get{ return _style;}
		}
	}

	/// <summary>
	/// Tolerant comparisons of 0.01. EQ(100.005, 100) is true, while G(100.005, 100) is false,
	/// because strict L and G need a difference above 0.01.
	/// </summary>
	static class FC
	{
		internal const double c_TwipsComparePrecision = 0.01;

		public static bool EQ(this double v1, double v2)
		{
			return Math.Abs(v1 - v2) <= c_TwipsComparePrecision;
		}
		public static bool LEQ(this double v1, double v2)
		{
			return v1 < v2 || EQ(v1, v2);
		}
		public static bool GEQ(this double v1, double v2)
		{
			return v1 > v2 || EQ(v1, v2);
		}
		public static bool L(this double v1, double v2)
		{
			return v1 < v2 && !EQ(v1, v2);
		}
		public static bool G(this double v1, double v2)
		{
			return v1 > v2 && !EQ(v1, v2);
		}
	}
}

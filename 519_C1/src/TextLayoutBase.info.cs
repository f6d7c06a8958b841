/*
 * Nested types that hold a layout's data. Items each cover a stretch of the built-up text with one
 * style: a text item covers its character count and a field item covers one character. Lines are
 * lists of runs, and each run ties an offset in its line to an item. A line is created with its
 * extents first, and runs are then appended through AddRun, which defers to the derived CreateRun.
 * Tab stops and the direction and anchor enums complete the set.
 */
using System;
using ObjectSource = C1.FenleVel.Util.IC1TextInlineObject;
using System.Collections.Generic;
using C1.FenleVel;

partial class TextLayoutBase
{
	/// <summary>
	/// A read-only tab stop whose position, alignment and fill character are fixed at construction.
	/// </summary>
	public class TabStop
	{
		private double location;
		private TabAlignmentEnum horzAlign;
		private char fillerChar;

		public TabStop(double location, TabAlignmentEnum horzAlign, char fillerChar)
		{
			this.location = location;
			this.horzAlign = horzAlign;
			this.fillerChar = fillerChar;
		}

		public double Position2
		{
			get { return this.location; }
		}

		public TabAlignmentEnum Alignment2
		{
			get { return this.horzAlign; }
		}

		public char FillChar2
		{
			get { return this.fillerChar; }
		}
	}

	#region LayoutItem class
	// base item of a TextLayoutBase
	public abstract class LayoutItem : IDisposable
	{
		#region Fields
		private Style style;
		private int textStart;
		private C1Hyperlink hyperlink;
		private C1LinkTarget linkTarget;
		#endregion Fields

		/// <summary>
		/// Number of characters of the layout text that this item covers.
		/// </summary>
		public abstract int Extent { get; }

		#region protected
		public LayoutItem(TextLayoutBase tx, Style eStyle, int tStart, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
		{
			style = eStyle;
			textStart = tStart;
			this.hyperlink = hyperlink;
			this.linkTarget = linkTarget;
		}
		#endregion protected

		#region Public Interface
		#region Methods
		/// <summary>
		/// Because the finalizer calls the virtual Dispose, an override can run once on explicit
		/// disposal and again at finalization.
		/// </summary>
		~LayoutItem()
		{
			Dispose();
		}

		public virtual void ApplyTo(TextLayoutBase tx) { }

		public virtual void Dispose()
		{
		}
		#endregion Methods

		#region Properties
		public Style Style
		{
			get { return this.style; }
		}

		/// <summary>
		/// Returns the text start passed to the constructor, not a character count.
		/// </summary>
		public int Length
		{
			get { return this.textStart; }
		}

		public C1Hyperlink Hyperlink
		{
			get { return this.hyperlink; }
		}

		public C1LinkTarget LinkTarget
		{
			get { return this.linkTarget; }
		}
		#endregion Properties
		#endregion Public Interface
	}
	#endregion LayoutItem class

	#region TextItem class
	public abstract class TextItem : LayoutItem
	{
		#region Fields
		private int count;
		private TextPositionEnum textPosition;
		private float textPositionOffset;
		#endregion Fields

		#region Abstract Methods and Properties
		public abstract string Text { get; }
		public abstract System.Drawing.FontStyle FontStyle { get; }
		public abstract Style.FontRef CreateFont();
		#endregion Abstract Methods and Properties

		#region protected
		protected TextItem(TextLayoutBase tx, Style eStyle, int tStart, int count,
			C1Hyperlink hyperlink, C1LinkTarget linkTarget)
			: base(tx, eStyle, tStart, hyperlink, linkTarget)
		{
			this.count = count;
			// Text position and its offset are read from the style once, through the owner's
			// script context, so later style changes do not reach this item.
			this.textPosition = base.Style.GetTextPosition(tx.ScriptContext);
			this.textPositionOffset = base.Style.GetTextPositionOffset(tx.ScriptContext);
		}
		#endregion protected

		#region Properties
		public override int Extent
		{
			get { return this.count; }
		}

		/// <summary>
		/// Hides the inherited Style: through a TextItem reference this gives the text position,
		/// while a LayoutItem reference still gives the style object.
		/// </summary>
		public new TextPositionEnum Style
		{
			get { return this.textPosition; }
		}

		/// <summary>
		/// Likewise hides the inherited Length and gives the text position offset.
		/// </summary>
		public new float Length
		{
			get { return this.textPositionOffset; }
		}
		#endregion Properties
	}
	#endregion TextItem class

	#region FieldItem class
	// Field item of a TextLayoutBase
	public abstract class FieldItem : LayoutItem
	{
		#region Fields
		private ObjectSource field;
		#endregion Fields

		#region protected
		public FieldItem(TextLayoutBase tx, Style eStyle, ObjectSource field, int tStart, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
			: base(tx, eStyle, tStart, hyperlink, linkTarget)
		{
			this.field = field;
		}
		#endregion protected

		#region Properties
		/// <summary>
		/// Hides the inherited Style and returns the field object instead.
		/// </summary>
		public new ObjectSource Style
		{
			get { return this.field; }
		}

		public override int Extent
		{
			// A field always stands for exactly one character of the text.
			get { return 1; }
		}
		#endregion Properties
	}
	#endregion FieldItem class

	#region LayoutLine
	/// <summary>
	/// Start is an absolute text index. Length includes the line-break characters, TextLength
	/// excludes them, and VisibleLength also drops trailing spaces.
	/// </summary>
	public abstract class LayoutLine : List<LayoutRun>
	{
		#region Flags constants
		internal const byte FlagLineBreak = 1;
		#endregion Flags constants

		#region Fields
		/// <summary>
		/// Bit flags, of which only FlagLineBreak is used here, to back HasLineBreak.
		/// </summary>
		private byte flags;
		public int Start;
		public int Length;
		public int TextLength;
		public int VisibleLength;
		#endregion Fields

		protected abstract LayoutRun CreateRun(LayoutItem item, int offset, int length);

		#region Constructors
		public LayoutLine(int textStart, int textLength, int length,
			int visibleLength, bool hasLineBreak)
		{
			Start = textStart;
			TextLength = textLength;
			this.Length = length;
			this.VisibleLength = visibleLength;
			HasLineBreak = hasLineBreak;
		}
		#endregion Constructors

		#region Bit Operations
		protected bool GetFlag(byte bit)
		{
			return Utils.HasByteFlag(this.flags, bit);
		}

		protected void SetFlag(byte bit, bool add)
		{
			Utils.SetByteFlag(ref this.flags, bit, add);
		}
		#endregion Bit Operations

		public void AddRun(LayoutItem item, int position, int length)
		{
			Add(CreateRun(item, position, length));
		}

		/// <summary>
		/// Sums RunLength from the first run, so run offsets are ignored and zero-length runs are
		/// passed over. With runs of length 3 and 4, position 5 gives runIndex 1 and runOffset 2. A
		/// position at or past the total gives runIndex equal to Count.
		/// </summary>
		public void LocateRun(
			int position,
			out int runIndex, out int runOffset)
		{
			int beginSymLen = 0;
			runIndex = 0;
			while (runIndex < Count && position >= beginSymLen + this[runIndex].RunLength)
			{
				beginSymLen += this[runIndex].RunLength;
				runIndex = runIndex + 1;
			}
			runOffset = position - beginSymLen;
		}

		#region Properties
		public bool HasLineBreak
		{
			get { return GetFlag(FlagLineBreak); }
			set { SetFlag(FlagLineBreak, value); }
		}
		#endregion Properties
	}
	#endregion LayoutLine

	#region LayoutRun
	public abstract class LayoutRun
	{
		#region Fields
		public LayoutItem Item;
		/// <summary>
		/// Offset is counted from the start of the line, not the text.
		/// </summary>
		public int Offset;
		public abstract int RunLength { get; }
		#endregion Fields

		#region Constructors
		protected LayoutRun(LayoutItem item, int offset)
		{
			this.Item = item;
			this.Offset = offset;
		}
		#endregion Constructors
	}
	#endregion LayoutRun

	public enum Direction2
	{
		Auto2 = 0,
		Horizontal = 1,
		Vertical = 2,
	}

	public enum Anchor
	{
		Default = 0,
		Top2 = 1,
		Bottom = 2,
		Middle = 3,
		Justify = 4,
	}
}

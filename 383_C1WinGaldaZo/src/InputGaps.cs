// Types the input controls name and no part declares, written from their callers: the marker renderer
// interfaces of the drop-down calculator and of the tool bars, the item style of the split button's drop-down
// items, the collection of user-interface strings of the calendar and the calculator, the states of the
// calculator's engine, the converter of DropDownFormClassName, and the event data of DrawPreviewEventHandler.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.GaldaZo
{
	/// <summary>The visual-style renderer of the drop-down calculator; it adds no members of its own.</summary>
	internal interface IVsrCalculator : IVisualStyleRenderer
	{
	}

	/// <summary>A tool bar: the key under which the visual styles register the tool bar renderer (IVsrToolBar).</summary>
	internal interface IToolBar
	{
	}

	/// <summary>The event data of DrawPreviewEventHandler: the surface and the bounds to draw a preview in.</summary>
	internal class DrawPreviewEventArgs : EventArgs
	{
		public DrawPreviewEventArgs(Graphics graphics, Rectangle bounds)
		{
			Graphics = graphics;
			Bounds = bounds;
		}

		public Graphics Graphics { get; private set; }

		public Rectangle Bounds { get; private set; }
	}

	/// <summary>
	/// The converter of C1DropDownControl.DropDownFormClassName: the name is plain text (the designer's editor,
	/// DropDownFormClassNameEditor, lists the forms of the project).
	/// </summary>
	internal class DropDownFormClassNameConverter : StringConverter
	{
	}

	/// <summary>The states of the calculator's engine (NumericEditCalculator).</summary>
	internal enum CalcState
	{
		Initial,
		FirstOperand,
		OperatorEntered,
		SecondOperand,
		ChainedOperator,
		Result,
		Error
	}

	/// <summary>
	/// The colours of the drop-down items of a C1SplitButton, used by its theme when they are set (Custom style).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DropDownItemStyle
	{
		private Color _backColor = SystemColors.Window;
		private Color _foreColor = SystemColors.WindowText;
		private Color _disabledForeColor = SystemColors.GrayText;
		private Color _hotBackColor = SystemColors.Highlight;
		private Color _hotForeColor = SystemColors.HighlightText;
		private Color _imageBarBackColor = SystemColors.Control;
		private Color _imageBarSeparatorColor = SystemColors.ControlDark;
		private Color _arrowColor = SystemColors.WindowText;

		/// <summary>Raised when a colour changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		public Color BackColor { get { return _backColor; } set { Set(ref _backColor, value, "BackColor"); } }
		public Color ForeColor { get { return _foreColor; } set { Set(ref _foreColor, value, "ForeColor"); } }
		public Color DisabledForeColor { get { return _disabledForeColor; } set { Set(ref _disabledForeColor, value, "DisabledForeColor"); } }
		public Color HotBackColor { get { return _hotBackColor; } set { Set(ref _hotBackColor, value, "HotBackColor"); } }
		public Color HotForeColor { get { return _hotForeColor; } set { Set(ref _hotForeColor, value, "HotForeColor"); } }
		public Color ImageBarBackColor { get { return _imageBarBackColor; } set { Set(ref _imageBarBackColor, value, "ImageBarBackColor"); } }
		public Color ImageBarSeparatorColor { get { return _imageBarSeparatorColor; } set { Set(ref _imageBarSeparatorColor, value, "ImageBarSeparatorColor"); } }
		public Color ArrowColor { get { return _arrowColor; } set { Set(ref _arrowColor, value, "ArrowColor"); } }

		private void Set(ref Color field, Color value, string name)
		{
			if (field == value)
				return;
			field = value;
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>Whether any colour differs from its default.</summary>
		public bool ShouldSerialize()
		{
			DropDownItemStyle d = new DropDownItemStyle();
			return _backColor != d._backColor || _foreColor != d._foreColor || _disabledForeColor != d._disabledForeColor
				|| _hotBackColor != d._hotBackColor || _hotForeColor != d._hotForeColor || _imageBarBackColor != d._imageBarBackColor
				|| _imageBarSeparatorColor != d._imageBarSeparatorColor || _arrowColor != d._arrowColor;
		}

		/// <summary>Sets every colour back to its default.</summary>
		public void Reset()
		{
			DropDownItemStyle d = new DropDownItemStyle();
			BackColor = d._backColor;
			ForeColor = d._foreColor;
			DisabledForeColor = d._disabledForeColor;
			HotBackColor = d._hotBackColor;
			HotForeColor = d._hotForeColor;
			ImageBarBackColor = d._imageBarBackColor;
			ImageBarSeparatorColor = d._imageBarSeparatorColor;
			ArrowColor = d._arrowColor;
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// The user-interface strings of a control (captions of the calendar's Today and Clear buttons, the
	/// calculator's menu items): each has a key and a default value, kept in the order they were added; the
	/// value may be changed, and CollectionChanged tells the control to take it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UIStrings
	{
		private readonly List<object> _keys = new List<object>();
		private readonly List<string> _defaults = new List<string>();
		private readonly List<string> _values = new List<string>();

		/// <summary>Raised when a value changes or is reset.</summary>
		public event EventHandler CollectionChanged;

		/// <summary>Adds a string with its key and default value, after those already added.</summary>
		public void AddInOrder(object key, string value)
		{
			_keys.Add(key);
			_defaults.Add(value);
			_values.Add(value);
		}

		/// <summary>Adds a string with its key, default value and description (the description is for the designer).</summary>
		public void AddInOrder(object key, string value, string description)
		{
			AddInOrder(key, value);
		}

		/// <summary>The number of strings.</summary>
		public int Count
		{
			get { return _keys.Count; }
		}

		/// <summary>The value of the string at the index.</summary>
		public string GetValueAt(int index)
		{
			return _values[index];
		}

		/// <summary>Sets the value of the string at the index.</summary>
		public void SetValueAt(int index, string value)
		{
			if (_values[index] == value)
				return;
			_values[index] = value;
			OnCollectionChanged();
		}

		/// <summary>The value of the string at the index.</summary>
		public string this[int index]
		{
			get { return GetValueAt(index); }
			set { SetValueAt(index, value); }
		}

		/// <summary>Whether the string at the index has its default value.</summary>
		public bool IsDefault(int index)
		{
			return _values[index] == _defaults[index];
		}

		/// <summary>The values, in order (for serialization).</summary>
		public string[] SaveValuesToStringArray()
		{
			return _values.ToArray();
		}

		/// <summary>Sets the values from an array saved by SaveValuesToStringArray (a shorter array sets the first values).</summary>
		public void RestoreValuesFromStringArray(string[] values)
		{
			if (values == null)
				return;
			for (int i = 0; i < values.Length && i < _values.Count; i++)
				_values[i] = values[i];
			OnCollectionChanged();
		}

		/// <summary>Whether a value differs from its default.</summary>
		public bool ShouldSerialize()
		{
			for (int i = 0; i < _values.Count; i++)
				if (_values[i] != _defaults[i])
					return true;
			return false;
		}

		/// <summary>Sets every value back to its default.</summary>
		public void Reset()
		{
			_values.Clear();
			_values.AddRange(_defaults);
			OnCollectionChanged();
		}

		private void OnCollectionChanged()
		{
			if (CollectionChanged != null)
				CollectionChanged(this, EventArgs.Empty);
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}

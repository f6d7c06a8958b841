/*
 * Holds a Point value in a text box, converting it to and from text with PointConverter. The text
 * is parsed on validation or Enter, and changes to Value raise ValueChanged. Text and TextChanged
 * are hidden so callers work only through Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace C1.Win.MisaVia.Design
{
	// a TextBox that allows editing Point values
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PointEditor : TextBox
	{
		private PointConverter _pc = new PointConverter();
		private Point _value;
		private EventHandler _valueChanged;

		public PointEditor()
		{
			Value = Point.Empty;
		}

		/// <summary>
		/// Text that PointConverter cannot parse reverts to the text of the last valid point, and
		/// Value stays unchanged.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			try
			{
				// parse new value
				Value = (Point)_pc.ConvertFromString(base.Text);
			}
			catch
			{
				// restore previous value
				base.Text = _pc.ConvertToString(_value);
			}
			base.OnValidating(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Enter commits the typed text at once rather than waiting for focus to leave.
			if (e.KeyChar == '\r')
			{
				OnValidating(null);
			}
			base.OnKeyPress(e);
		}

		protected virtual void OnValueChanged()
		{
			if (_valueChanged != null)
			{
				_valueChanged(this, EventArgs.Empty);
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public string Text
		{
			get { return null; }
			set { /* do nothing */ }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public event EventHandler TextChanged
		{
			// do not expose base event accessors
			add {}
			remove {}
		}

		public Point Value
		{
			get 
			{ 
				return _value; 
			}
			set
			{
				// Points compare by X and Y, so re-entering the same coordinates changes nothing
				// and raises no event.
				if (_value != value)
				{
					_value = value;
					base.Text = _pc.ConvertToString(_value);
					OnValueChanged();
				}
			}
		}

		public event EventHandler ValueChanged
		{
			add { _valueChanged += value; }
			remove { _valueChanged -= value; }
		}

	}
}

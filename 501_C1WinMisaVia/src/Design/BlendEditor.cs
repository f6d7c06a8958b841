/*
 * Holds a Blend value in a text box, converting it to and from text with BlendConverter. The text
 * is parsed on validation or Enter, and changes to Value raise ValueChanged. Text and TextChanged
 * are hidden so callers work only through Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Framework;
using System.Reflection;

namespace C1.Win.MisaVia.Design
{
	// a TextBox that allows editing Blend values
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BlendEditor : TextBox
	{
		private BlendConverter _pc = new BlendConverter();
		private Blend _value;
		private EventHandler _valueChanged;

		public BlendEditor()
		{
			Value = null;
		}

		/// <summary>
		/// Text that BlendConverter cannot parse reverts to the text of the last valid value, and
		/// Value stays unchanged.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			try
			{
				// parse new value
				Value = (Blend)_pc.ConvertFromString(base.Text);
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

		public Blend Value
		{
			get 
			{ 
				return _value; 
			}
			set
			{
				// Blend is compared by reference, so assigning a different Blend with equal
				// contents still rewrites the text and raises ValueChanged.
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

/*
 * Paints a sample ValueElement with the assigned Style and repaints whenever that style raises
 * StyleChanged. BackgroundOnly switches the element's text between a single space and the sample
 * text, so only the background shows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using C1.Framework;

namespace C1.Win.MisaVia.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PreviewControl : Control
	{
		private ValueElement _element = new ValueElement("VelteNor");

		public PreviewControl()
		{}

		public Style Value
		{
			get
			{
				return _element.Style;
			}
			set
			{
				// Moving the handler from the old style to the new one means only the current
				// style triggers repaints.
				if (_element.Style != null)
				{
					_element.Style.StyleChanged -= new EventHandler(_value_StyleChanged);
				}
				_element.Style = value;
				if (_element.Style != null)
				{
					_element.Style.StyleChanged += new EventHandler(_value_StyleChanged);
				}
				if (!IsDisposed)
				{
					Invalidate();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool BackgroundOnly
		{
			// True only when the element text is exactly one space.
			get { return _element.Value.ToString() == " "; }
			set
			{
				if (value)
				{
					_element.Value = " ";
				}
				else
				{
					_element.Value = "VelteNor";
				}
				if (!IsDisposed)
				{
					Invalidate();
				}
			}
		}

		private void _value_StyleChanged(object sender, EventArgs e)
		{
			if (!IsDisposed)
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Keeps Value out of the designer's serialized code; ResetValue puts back
		/// Style.DefaultStyle.
		/// </summary>
		public bool ShouldSerializeValue()
		{
			return false; // setting is to not store in resources
		}

		public void ResetValue()
		{
			Value = Style.DefaultStyle;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_element.Style != null)
			{
				_element.Render(e.Graphics, ClientRectangle);
			}
		}

	}
}

/*
 * An editable text field used as a drop-down's header, whose setters change text and gravity only
 * when the new value differs from the current one. It holds a C1DropDown reference assigned from
 * outside, and Refresh asks the view to redraw.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Text.Style;
using C1.Android.Core;

namespace C1.Android.Input
{
	internal class DropDownHeaderView: EditText, IDependencyObject
	{
		/// <summary>
		/// Chains to the two-argument constructor with null attributes, so both constructors set
		/// Enabled.
		/// </summary>
		public DropDownHeaderView(Context context):this(context, null)
		{
		}

		public DropDownHeaderView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Enabled = true;
		}

		public C1DropDown DropDown { get; set; }

		internal void SetHeaderBackgroundColor(Color color)
		{
			this.SetBackgroundColor(color);
		}

		internal void SetHeaderText(string text)
		{
			// Comparing first means an identical string leaves the field's text untouched instead
			// of reassigning it.
			if(this.Text != text)
			{
				this.Text = text;
			}
		}

		internal void SetHeaderTextAlignment(GravityFlags alignment)
		{
			if(this.Gravity != alignment)
			{
				this.Gravity = alignment;
			}
		}

		internal void Refresh()
		{
			Invalidate();
		}

		internal class DropDownHeaderDelegate : ITextWatcher, INoCopySpan, IJavaObject, IDisposable
		{
			public DropDownHeaderDelegate()
			{
			}

			public IntPtr Handle { get; private set; }

			public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
			{
			}

			public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
			{
			}

			public void AfterTextChanged(IEditable s)
			{
			}

			public void Dispose()
			{
			}
		}
	}
}

/*
 * Abstract base for the calendar's themes, built on BaseStyle. Each property change is first
 * handled by the base class and then re-raised through the older StyleChanged event, but only
 * while the theme is not disposed. The remaining members serve older callers: GetStyle turns a
 * stored themed style into a plain Framework.Style, and SetStyle writes a value only when the slot
 * does not already hold a BaseStyle.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Themes;

namespace C1.Win.Calendar.UI
{
	public abstract class BaseTheme : BaseStyle
	{
		internal BaseTheme(CalendarThemeProvider provider, string name, params StyledPropertyInfo[] props)
		  : base(provider, name, props)
		{ }

		internal BaseTheme(String name)
		  : base(name)
		{ }

		internal BaseTheme()
		{ }

		protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The base handler runs before StyleChanged, and StyleChanged gets the same event
			// arguments.
			base.OnPropertyChanged(sender, e);
			// zaDT19860, getting this exception when using SetSelectionsFromSerializedData(byte[] data) method.
			if (!IsDisposed)
				OnStyleChanged(this, e);
		}

		/// <summary>
		/// Gets the theme provider.
		/// </summary>
		/// <returns></returns>
		internal CalendarThemeProvider GetThemeProvider()
		{
			// The cast throws if the provider is of another type; a null provider gives null.
			return (CalendarThemeProvider)ThemeProvider;
		}
		#region StyleChanged
		[Obsolete("Use 'PropertyChanged' event instead.")]
		public event EventHandler StyleChanged;

		[Obsolete("Use 'OnPropertyChanged' method instead.")]
		protected void OnStyleChanged(object sender, EventArgs e)
		{
			// With no subscribers this does nothing.
			if (StyleChanged != null)
				StyleChanged(sender, e);
		}
		#endregion

		#region CompatibilityWithv2

#pragma warning disable 1591

		[Obsolete("This property is obsolete. Do not use it.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ExcludeFromStyledProperty]
		protected string ComponentType
		{
			get
			{
				return "C1CalendarView";
			}
		}

		[Obsolete("This property is obsolete. Do not use it.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual void SubscribeOnStyleChanged(C1.Framework.Style item)
		{
			// do nothing
		}

		[Obsolete("This property is obsolete. Do not use it.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual void UnsubscribeOnStyleChanged(C1.Framework.Style item)
		{
			// do nothing
		}

		[Obsolete("Use 'GetProperty' method instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected Framework.Style GetStyle(string name)
		{
			// A themed style is converted by applying it to a new Style that takes its name, so
			// each call returns a new object.
			object prop = GetProperty(name);
			C1.Win.C1Themes.BaseC1FrameworkStyle style = prop as C1.Win.C1Themes.BaseC1FrameworkStyle;
			if (style != null)
			{
				Framework.Style c1Style = new Framework.Style(style.Name);
				style.ApplyToStyle(c1Style);
				return c1Style;
			}

			// Any other value, or no value, gives null.
			return prop as Framework.Style;
		}
		
		[Obsolete("Use 'SetProperty' method instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected void SetStyle(Framework.Style value, string name)
		{
			// brings a compatibility with old v2 styles.
			if (GetProperty(name) is BaseStyle)
			{
				return;
			}

			SetProperty(value, name);
		}
#pragma warning restore 

#endregion
	}
}

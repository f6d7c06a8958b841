using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Represents a base class for inheritance for <see cref="CalendarThemeProvider"/>. 
	/// All theme classes are derived from <see cref="BaseTheme"/>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class BaseTheme : IDisposable
	{
		/// <summary>
		/// Styles stored by name; each stored style is a private clone that this theme subscribes
		/// to, so edits to it raise StyleChanged.
		/// </summary>
		ThemeCollection _items;
		CalendarThemeProvider _themeProvider;

		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseTheme"/>.
		/// </summary>
		public BaseTheme()
		{
			_items = new ThemeCollection();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseTheme"/>.
		/// </summary>
		/// <param name="prototype">The theme with values for initialization of created instance properties.</param>
		public BaseTheme(BaseTheme prototype)
		{
			// The copy keeps the prototype's provider; the internal overload lets a caller attach
			// the copy to a different provider.
			this.CalendarThemeProvider = prototype.CalendarThemeProvider;
			// CloneProperties replaces the style collection, so the copy never shares Style
			// instances or subscriptions with the prototype.
			CloneProperties(prototype);
		}

		internal BaseTheme(BaseTheme prototype, CalendarThemeProvider provider)
		{
			this.CalendarThemeProvider = provider;
			CloneProperties(prototype);
		}

		#endregion

		#region ** IDisposable

		/// <summary>Releases the unmanaged resources allocated and optionally releases the managed resources.</summary>
		public virtual void Dispose()
		{
			// Only detaches this theme's handlers from the stored styles; the styles themselves
			// are left alive.
			foreach (var style in _items)
				UnsubscribeOnStyleChanged(style);
		}

		#endregion

		#region ** properties

		/// <summary>Gets or sets the theme name.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("BaseTheme.BaseTheme", "Gets or sets the theme name.")]
		public string Name
		{
			get;
			set;
		}

		internal CalendarThemeProvider CalendarThemeProvider
		{
			get
			{
				return _themeProvider;
			}
			set
			{
				_themeProvider = value;
			}
		}

		/// <summary>
		/// Composite operations set this to false while changing many styles, then raise one
		/// StyleChanged at the end instead of one per style.
		/// </summary>
		internal bool FiresEvent
		{
			get;
			set;
		} = true;

		internal ThemeCollection Items
		{
			get
			{
				return _items;
			}
		}

		#endregion

		#region ** methods

		internal Framework.Style Clone(Framework.Style style)
		{
			// A clone can carry the source's StyleChanged handlers, so they are removed here
			// before the clone is stored or handed out.
			var result = style.Clone();
			UnsubscribeOnStyleChanged(result);
			return result;
		}

		internal virtual void SetFont(Font font)
		{
		}

		internal abstract bool SetFont(Font newFont, Font oldFont);

		internal abstract void ResetFont();
		#endregion


		#region ** CalendarThemeProvider theme

		private void CloneProperties(BaseTheme prototype)
		{
			// Builds a fresh collection instead of reusing the base one, so a copy starts empty
			// before the prototype's styles are added.
			_items = new ThemeCollection();
			
			// Each style is cloned and re-registered under its own name, so the copy gets its own
			// subscriptions.
			foreach (var style in prototype.Items)
				SetStyle(Clone(style), style.Name);

		}

		/// <summary>
		/// Resets all theme styles to default.
		/// </summary>
		public abstract void Reset();

		#endregion

		#region ** styles

		/// <summary>
		/// Gets the <see cref="T:C1.Framework.Style"/> with the given name from <see cref="_items"/> collection.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The requested style.</returns>
		protected Framework.Style GetStyle(string name)
		{
			try
			{
				// A missing name yields null instead of throwing; wrappers built on the result
				// must cope with a null style.
				return _items[name];
			}
			catch (KeyNotFoundException)
			{
				return null;
			}
		}

		/// <summary>
		/// Sets the <see cref="T:C1.Framework.Style"/> with the given name in <see cref="_items"/> collection.
		/// </summary>
		/// <param name="value">An instance of <see cref="T:C1.Framework.Style"/> to add to <see cref="_items"/> collection.</param>
		/// <param name="name">The name to set for <see cref="T:C1.Framework.Style"/>.</param>
		protected void SetStyle(Framework.Style value, string name)
		{
			// A null value is ignored, so a style can't be removed through this method.
			if (value != null)
			{
				if (_items.Contains(name))
				{
					Framework.Style oldStyle = _items[name];
					// Setting the stored instance itself is a no-op and raises no event.
					if (value == oldStyle)
						return;

					// The replaced style is detached first so later edits to it no longer reach
					// this theme.
					UnsubscribeOnStyleChanged(oldStyle);
					// The stored style is always a clone of the value, so later changes to the
					// passed object don't affect the theme.
					_items.SetItem(_items.IndexOf(oldStyle), PrepareStyle(value, name));

					if (FiresEvent)
						OnStyleChanged(this, EventArgs.Empty);
				}
				else
				{
					_items.Add(PrepareStyle(value, name));

					if (FiresEvent)
						OnStyleChanged(this, EventArgs.Empty);
				}
			}
		}

		private Framework.Style PrepareStyle(Framework.Style value, string name)
		{
			// Cloning before renaming keeps the caller's style name and handlers unchanged.
			var result = Clone(value);
			result.Name = name;
			SubscribeOnStyleChanged(result);
			return result;
		}

		/// <summary>
		/// Subscribes on change the specified <see cref="T:C1.Framework.Style"/>.
		/// </summary>
		/// <param name="item"><see cref="T:C1.Framework.Style"/> to be changed.</param>
		protected virtual void SubscribeOnStyleChanged(Framework.Style item)
		{
			// State sub-styles (hot, pressed, hot-pressed, disabled) are also watched, since they
			// may be null each is checked.
			item.StyleChanged += OnStyleChanged;
			if(item.Hot != null)
				item.Hot.StyleChanged += OnStyleChanged;
			if(item.Pressed != null)
				item.Pressed.StyleChanged += OnStyleChanged;
			if(item.HotPressed != null)
				item.HotPressed.StyleChanged += OnStyleChanged;
			if(item.Disabled != null)
				item.Disabled.StyleChanged += OnStyleChanged;
		}

		/// <summary>
		/// Unsubscribes on change the specified <see cref="T:C1.Framework.Style"/>.
		/// </summary>
		/// <param name="item"><see cref="T:C1.Framework.Style"/> not to be changed.</param>
		protected virtual void UnsubscribeOnStyleChanged(Framework.Style item)
		{
			item.StyleChanged -= OnStyleChanged;
			if (item.Hot != null)
				item.Hot.StyleChanged -= OnStyleChanged;
			if (item.Pressed != null)
				item.Pressed.StyleChanged -= OnStyleChanged;
			if (item.HotPressed != null)
				item.HotPressed.StyleChanged -= OnStyleChanged;
			if (item.Disabled != null)
				item.Disabled.StyleChanged -= OnStyleChanged;
		}

		#endregion

		#region ** String Resources

		/// Returns a string that represents the current object.
		public override string ToString()
		{
			return Name;
		}
		#endregion

		#region ** Resources
		const string DefaultResourceSelector = "C1CalendarView";
		/// <summary>
		/// Gets the type of the UI component. E.g.: C1CalendarView
		/// </summary>
		/// <value>
		/// The type that provides the name of UI component logic.
		/// </value>
		protected string ComponentType
		{
			get
			{
				return DefaultResourceSelector;
			}
		}
		#endregion

		#region ** theme handling
		internal abstract bool IsDefault {get;}

		internal abstract void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp);
		#endregion

		#region ** StyleChanged
		/// <summary>
		/// Occurs when style is changed.
		/// </summary>
		public event EventHandler StyleChanged;

		/// <summary>
		/// Occurs the <see cref="StyleChanged"/>.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected void OnStyleChanged(object sender, EventArgs e)
		{
			// Handlers are also suppressed while FiresEvent is false, including forwarded changes
			// from nested themes.
			if (StyleChanged != null && FiresEvent)
				StyleChanged(sender, e);
		}
		#endregion
	}
}

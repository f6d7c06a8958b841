using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1Gauge.BulletGraph
{
	// The theme base the bullet graph's styles are written for (in no part; 504's C1.Win.C1Themes.BaseStyle and
	// 266's C1.Win.Themes.BaseStyle are other versions whose members they do not fit), written from its callers in
	// BulletGraphThemes.cs, BulletGraphCommonStyle.cs and BulletGraphLabelStyle.cs: named, typed properties kept by
	// name, a theme root path, a default style to compare with, copy, clone and reset, and theme loading.

	/// <summary>
	/// Base class of the bullet graph's styles: a set of named, typed properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class BaseStyle : INotifyPropertyChanged
	{
		private readonly StyledPropertyInfo[] _props;
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		internal BaseStyle(BulletGraphThemeProvider provider, string name, StyledPropertyInfo[] props)
		{
			ThemeProvider = provider;
			Name = name;
			_props = props ?? new StyledPropertyInfo[0];
		}

		/// <summary>
		/// Gets the name of the style.
		/// </summary>
		[Browsable(false)]
		public string Name { get; private set; }

		internal string Root { get; set; }

		internal BulletGraphThemeProvider ThemeProvider { get; private set; }

		/// <summary>
		/// The style this one is compared with and reset to.
		/// </summary>
		protected abstract BaseStyle DefaultStyle { get; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected object GetProperty(string name)
		{
			object v;
			return _values.TryGetValue(name, out v) ? v : null;
		}

		protected void SetProperty(string name, object value)
		{
			object old = GetProperty(name);
			if (Equals(old, value))
				return;
			// child styles and borders pass their changes on as changes of this style
			if (old is INotifyPropertyChanged oldChild)
				oldChild.PropertyChanged -= OnChildChanged;
			_values[name] = value;
			if (value is INotifyPropertyChanged child)
				child.PropertyChanged += OnChildChanged;
			OnPropertyChanged(name);
		}

		private void OnChildChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		}

		protected void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Gets whether every property equals the default style's.
		/// </summary>
		[Browsable(false)]
		public virtual bool IsDefault
		{
			get
			{
				BaseStyle def = DefaultStyle;
				if (def == null || ReferenceEquals(def, this))
					return true;
				foreach (StyledPropertyInfo pi in _props)
				{
					object v = GetProperty(pi.Name);
					if (v is BaseStyle child)
					{
						if (!child.IsDefault)
							return false;
					}
					else if (!Equals(v, def.GetProperty(pi.Name)))
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Restores every property from the default style.
		/// </summary>
		public void Reset()
		{
			BaseStyle def = DefaultStyle;
			if (def != null && !ReferenceEquals(def, this))
				Copy(def);
		}

		/// <summary>
		/// Copies the values of a style of the same kind into this one; child styles and borders are copied in place.
		/// </summary>
		public virtual void Copy(BaseStyle prototype)
		{
			if (prototype == null || prototype.GetType() != GetType())
				return;
			foreach (StyledPropertyInfo pi in _props)
			{
				object src = prototype.GetProperty(pi.Name);
				object dst = GetProperty(pi.Name);
				if (dst is BaseStyle childStyle && src is BaseStyle srcStyle)
					childStyle.Copy(srcStyle);
				else if (dst is BulletGraphBorder border && src is BulletGraphBorder srcBorder)
					border.Copy(srcBorder);
				else
					SetProperty(pi.Name, src);
			}
		}

		/// <summary>
		/// Creates a copy of the style.
		/// </summary>
		public abstract BaseStyle Clone();

		/// <summary>
		/// Reads the values that are still the defaults from a theme.
		/// </summary>
		internal virtual void LoadTheme(C1ThemeProxy tp)
		{
			if (tp == null)
				return;
			BaseStyle def = DefaultStyle;
			foreach (StyledPropertyInfo pi in _props)
			{
				object v = GetProperty(pi.Name);
				if (v is BaseStyle child)
				{
					child.LoadTheme(tp);
					continue;
				}
				// a value the user has changed is kept
				if (def != null && !ReferenceEquals(def, this) && !Equals(v, def.GetProperty(pi.Name)))
					continue;
				string key = Root + "\\" + pi.Name;
				if (!tp.HasValue(key))
					continue;
				if (pi.Type == typeof(Color))
					SetProperty(pi.Name, tp.GetColor(key, (Color)v));
				else if (pi.Type == typeof(double))
					SetProperty(pi.Name, tp.GetDouble(key, (double)v));
				else if (pi.Type == typeof(int))
					SetProperty(pi.Name, (int)tp.GetDouble(key, (int)v));
				else if (pi.Type == typeof(Font))
					SetProperty(pi.Name, tp.GetFont(key, (Font)v));
			}
		}

		internal virtual void SetFont(Font font)
		{
			foreach (StyledPropertyInfo pi in _props)
			{
				object v = GetProperty(pi.Name);
				if (v is BaseStyle child)
					child.SetFont(font);
				else if (pi.Type == typeof(Font) && v == null)
					SetProperty(pi.Name, font);
			}
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Base class of the bullet graph's theme: the root style that holds the others.
	/// </summary>
	public abstract class BaseTheme : BaseStyle
	{
		internal BaseTheme(BulletGraphThemeProvider provider, string name, StyledPropertyInfo[] props)
			: base(provider, name, props)
		{
		}
	}

	/// <summary>
	/// Owns the bullet graph's themes: the empty theme (built-in values), the default theme (the built-in values
	/// overlaid by the applied C1Theme) and the current theme (what the control shows, edited by the user).
	/// </summary>
	internal class BulletGraphThemeProvider : IDisposable
	{
		private Font _controlFont;

		internal BulletGraphThemeProvider()
		{
			// the styles' constructors read DefaultTheme while EmptyTheme itself is built, so these are set one by one
			EmptyTheme = new BulletGraphTheme(this);
			SetBuiltInValues(EmptyTheme);
			DefaultTheme = new BulletGraphTheme(this);
			DefaultTheme.Copy(EmptyTheme);
			CurrentTheme = new BulletGraphTheme(this);
			CurrentTheme.Copy(EmptyTheme);
		}

		/// <summary>
		/// The look without a theme: translucent grey bands (the bad band darker than the good one over a light
		/// bar), a black value bar half as broad and a black target line across the bands.
		/// </summary>
		private static void SetBuiltInValues(BulletGraphTheme theme)
		{
			theme.Ranges.Bar.Color = Color.FromArgb(20, 0, 0, 0);
			theme.Ranges.Good.Color = Color.FromArgb(39, 0, 0, 0);
			theme.Ranges.Bad.Color = Color.FromArgb(77, 0, 0, 0);
			theme.Ranges.Value.Width = 15;
			theme.Marks.Target.Width = 40;
			theme.Marks.Target.Thickness = 3;
		}

		internal BulletGraphTheme EmptyTheme { get; private set; }

		internal BulletGraphTheme DefaultTheme { get; private set; }

		internal BulletGraphTheme CurrentTheme { get; private set; }

		internal bool IsDisposed { get; private set; }

		internal Font ControlFont
		{
			get { return _controlFont; }
			set
			{
				_controlFont = value;
				EmptyTheme.SetFont(value);
				DefaultTheme.SetFont(value);
			}
		}

		/// <summary>
		/// Applies a C1Theme (null: back to the built-in values); the current theme takes it only where it still
		/// equals the default theme, so it is loaded before the default theme changes.
		/// </summary>
		internal void ApplyTheme(object newTheme)
		{
			if (IsDisposed)
				return;
			if (newTheme == null)
			{
				if (CurrentTheme.IsDefault)
					CurrentTheme.Copy(EmptyTheme);
				DefaultTheme.Copy(EmptyTheme);
			}
			else
			{
				C1ThemeProxy tp = new C1ThemeProxy(newTheme);
				CurrentTheme.LoadTheme(tp);
				DefaultTheme.Copy(EmptyTheme);
				DefaultTheme.LoadTheme(tp);
			}
		}

		public void Dispose()
		{
			IsDisposed = true;
		}
	}
}

/*
 * Holds one style: a table of cell formatting properties whose lookups fall back through a parent
 * chain and finally to the owning context's default style. Property edits and parent changes
 * report through the context's NotifyStyleChanged. Drawing and measuring are forwarded to the
 * StyleContext, which reads the values back through GetProperty. A named style must belong to the
 * same context as its parent, and the context registers it under that name.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.TalleRen.Util.Styles
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class Style
	{
		/// <summary>
		/// Owner that supplies the default style, the change notifications and all drawing and
		/// measuring.
		/// </summary>
		internal StyleContext context;
		/// <summary>
		/// Key of this style in the context's table; RenameStyle writes this field directly.
		/// </summary>
		internal string name;
		/// <summary>
		/// Lookup fallback. Null means lookups go straight to the default style, and IsValidParent
		/// keeps the chain free of cycles.
		/// </summary>
		internal Style parent;
		/// <summary>
		/// Only this style's own values, keyed by names such as "Font". Each value must have the
		/// type StyleContext casts it to.
		/// </summary>
		internal Hashtable properties;

		/// <summary>
		/// Makes an unnamed, unregistered style with no checks; CreateChildStyle uses it and the
		/// name stays null.
		/// </summary>
		internal Style(StyleContext styleContext, Style parentStyle)
		{
			this.context = styleContext;
			this.parent = parentStyle;
			this.properties = new Hashtable();
		}

		/// <summary>
		/// Validates but does not register: the context must be non-null, the name non-empty and
		/// not already taken, and any parent must come from the same context.
		/// </summary>
		internal Style(StyleContext styleContext, string styleName, Style parentStyle)
		{
			if (styleContext == null)
			{
				throw new ArgumentException("Invalid context");
			}
			if ((styleName == null) || (styleName.Length == 0) || styleContext.HasStyle(styleName))
			{
				throw new ArgumentException("Invalid name");
			}
			if ((parentStyle != null) && (parentStyle.GetContext() != styleContext))
			{
				throw new ArgumentException("Invalid parent style");
			}
			this.context = styleContext;
			this.parent = parentStyle;
			this.properties = new Hashtable();
			this.name = styleName;
		}

		internal string GetName()
		{
			return this.name;
		}

		internal bool Rename(string newName)
		{
			return this.context.RenameStyle(this, newName);
		}

		internal Style GetParent()
		{
			return this.parent;
		}

		/// <summary>
		/// An invalid parent is ignored without error, yet the notification still fires when notify
		/// is true. If B's parent is A, A.SetParent(B) walks from B and reaches A, so A keeps its
		/// old parent.
		/// </summary>
		internal Style SetParent(Style parentStyle, bool notify)
		{
			if (this.IsValidParent(parentStyle))
			{
				this.parent = parentStyle;
			}
			if (notify)
			{
				this.context.NotifyStyleChanged(this);
			}
			return this;
		}

		internal Style SetParent(Style parentStyle)
		{
			return this.SetParent(parentStyle, true);
		}

		internal StyleContext GetContext()
		{
			return this.context;
		}

		private Style CreateChildStyle()
		{
			return new Style(this.context, this);
		}

		/// <summary>
		/// Walks up from the candidate and rejects it if this style is reached, which includes the
		/// candidate being this style itself.
		/// </summary>
		private bool IsValidParent(Style parentStyle)
		{
			if (parentStyle == null)
			{
				return true;
			}
			for (Style style = parentStyle; style != null; style = style.GetParent())
			{
				if (style == this)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// On the default style a new key is added directly, and an existing key follows the
		/// general rule. Under that rule it writes and notifies when the key is absent, the value
		/// is null or the value is not Equals to the stored one; an equal value raises nothing.
		/// </summary>
		internal void SetProperty(string key, object value)
		{
			if ((this.context.GetDefaultStyle() == this) && !this.properties.Contains(key))
			{
				this.properties.Add(key, value);
				this.context.NotifyStyleChanged(this);
			}
			else
			{
				if (!this.properties.Contains(key) || ((value == null) || !value.Equals(this.properties[key])))
				{
					this.properties[key] = value;
					this.context.NotifyStyleChanged(this);
				}
			}
		}

		/// <summary>
		/// A stored null counts as unset. For example, Font unset here but set on the parent
		/// returns the parent's font, and unset on both returns the default style's. A key missing
		/// from the default style yields null.
		/// </summary>
		internal object GetProperty(string key)
		{
			object value = this.properties[key];
			if (value != null)
			{
				return value;
			}
			if (this.parent != null)
			{
				return this.parent.GetProperty(key);
			}
			return this.context.DefaultStyle.properties[key];
		}

		/// <summary>
		/// Checks only this style's own table, not inherited values.
		/// </summary>
		internal bool HasProperty(string key)
		{
			return this.properties.Contains(key);
		}

		/// <summary>
		/// Notifies even when the key was not present.
		/// </summary>
		internal void RemoveProperty(string key)
		{
			this.properties.Remove(key);
			this.context.NotifyStyleChanged(this);
		}

		internal void ClearProperties()
		{
			this.properties.Clear();
			this.context.NotifyStyleChanged(this);
		}

		internal bool IsEmpty()
		{
			return (this.properties.Count == 0);
		}

		internal ICollection GetPropertyNames()
		{
			return this.properties.Keys;
		}

		/// <summary>
		/// Overwrites matching keys with the source's own values and keeps keys the source lacks,
		/// then raises a single notification.
		/// </summary>
		internal void CopyPropertiesFrom(Style source)
		{
			foreach (object key in source.properties.Keys)
			{
				this.properties[key] = source.properties[key];
			}
			this.context.NotifyStyleChanged(this);
		}

		/// <summary>
		/// The flags choose background, content and border. The shorter overloads draw all three
		/// from character 0.
		/// </summary>
		internal void Draw(Graphics graphics, Rectangle bounds, string text, int start, Image image, StyleFlags flags)
		{
			this.context.DrawCell(this, graphics, bounds, text, start, image, flags);
		}

		internal void Draw(Graphics graphics, Rectangle bounds, string text, Image image)
		{
			this.Draw(graphics, bounds, text, 0, image, StyleFlags.All);
		}

		internal void Draw(Graphics graphics, Rectangle bounds, string text)
		{
			this.Draw(graphics, bounds, text, 0, null, StyleFlags.All);
		}

		internal void Draw(Graphics graphics, Rectangle bounds, string text, int start)
		{
			this.Draw(graphics, bounds, text, start, null, StyleFlags.All);
		}

		internal void Draw(Graphics graphics, Rectangle bounds, Image image)
		{
			this.Draw(graphics, bounds, null, 0, image, StyleFlags.All);
		}

		/// <summary>
		/// Draws only text and image inside bounds as given, with no background, border or insets.
		/// </summary>
		private void DrawContent(Graphics graphics, Rectangle bounds, string text, int start, Image image)
		{
			this.context.DrawTextAndImage(this, graphics, bounds, text, start, image);
		}

		/// <summary>
		/// Results include Margins, border and Padding around the content.
		/// </summary>
		internal int MeasureWidth(Graphics graphics, string text, Image image)
		{
			return this.context.MeasureWidth(this, graphics, text, image);
		}

		internal int MeasureWidth(Graphics graphics, string text)
		{
			return this.context.MeasureWidth(this, graphics, text, null);
		}

		internal int MeasureWidth(Graphics graphics, Image image)
		{
			return this.context.MeasureWidth(this, graphics, null, image);
		}

		internal int MeasureHeight(Graphics graphics, int width, string text, Image image)
		{
			return this.context.MeasureHeight(this, graphics, width, text, 0, image);
		}

		internal int MeasureHeight(Graphics graphics, int width, string text)
		{
			return this.context.MeasureHeight(this, graphics, width, text, 0, null);
		}

		internal int MeasureHeight(Graphics graphics, int width, Image image)
		{
			return this.context.MeasureHeight(this, graphics, width, null, 0, image);
		}

		internal int MeasureHeight(Graphics graphics, int width, string text, int start)
		{
			return this.context.MeasureHeight(this, graphics, width, text, start, null);
		}

		/// <summary>
		/// Removes Margins and the border but not Padding.
		/// </summary>
		internal Rectangle GetInnerRectangle(Rectangle bounds)
		{
			return this.context.GetInnerRectangle(this, bounds);
		}

		/// <summary>
		/// Returns how many characters from start fit and rewrites bounds.Height to the height they
		/// need.
		/// </summary>
		internal int MeasureFit(Graphics graphics, string text, int start, ref Rectangle bounds)
		{
			return this.context.MeasureTextFit(this, graphics, text, start, ref bounds);
		}
	}
}

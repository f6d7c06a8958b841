/*
 * Collects formatting edits for the editor's current selection through a dialog and applies them
 * as one undoable transaction. Show picks a dialog, captures the selection ranges, clears both
 * caches and binds the dialog to this object. It calls ApplyChanges only if the dialog is
 * confirmed. Each property getter returns the user's override if there is one. Otherwise it
 * returns the selection's original value, read from the ranges on first use and cached. Setters
 * store an override only when the new value differs from that original, so ApplyChanges touches
 * only what actually changed; the ranges must be set by Show before any property is read or
 * written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.NormeRel.Internal;
using static C1.Win.NormeRel.Internal.Const;
using C1.Win.Util;

using SmartAssembly.Attributes;
using Common = C1.Win.NormeRel.Internal.Common;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Class FormattingSupport provides access to formatting features in the NormeRel control.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	public class FormattingSupport
	{
		#region Private fields

		/// <summary>
		/// Owning editor: supplies the dialogs, the selection ranges and the transaction calls used
		/// by ApplyChanges.
		/// </summary>
		private NormeRel _editor;
		/// <summary>
		/// Selection captured in Show; every default lookup and every change in ApplyChanges reads
		/// or writes through it, so it must be set before any property is used.
		/// </summary>
		private C1TextRange _ranges;
		/// <summary>
		/// Joins the numeric style type and the style name into one Hashtable key in ApplyChanges,
		/// and splits that key back into its two parts.
		/// </summary>
		private char[] SpecialStyleItemKeySeparator = new char[] { ';' };
		/// <summary>
		/// Hashtable that contains original values of tags and styles of selected ranges.
		/// </summary>
		private Hashtable _defaultValues;
		/// <summary>
		/// Hashtable that contains new values of tags and styles set by user.
		/// </summary>
		private Hashtable _overridenValues;

		#endregion

		/// <summary>
		/// StyleItem class defines type of changed style. It could be special style such as
		/// (bold, italic etc., identified by TagName) or regular (identified by
		/// StyleName) - each regular style could have one or more values that are defined by
		/// StyleValue field.
		/// </summary>
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		[DoNotObfuscateType]
		private class StyleItem
		{
			/// <summary>
			/// A non-null TagName marks a tag override. Otherwise StyleName is used: a non-null
			/// StyleValue means one value inside a multi-valued property, and a null StyleValue
			/// means the whole property. Value holds a bool for tags and single-value flags, or a
			/// string for whole-property values.
			/// </summary>
			public string TagName;
			public string StyleName;
			public string StyleValue;
			public C1StyleType StyleType = C1StyleType.Any; // Used only if a style is not a tag.
			public object Value;

			/// <summary>
			/// Plain field assignment; the Hashtable key under which an item is stored is built
			/// separately by SetValue.
			/// </summary>
			public StyleItem(string tagName, string styleName, string styleValue, C1StyleType styleType, object value)
			{
				TagName = tagName;
				StyleName = styleName;
				StyleValue = styleValue;
				StyleType = styleType;
				Value = value;
			}
		}

		#region Constructor

		/// <summary>
		/// Both caches start empty and the ranges stay unset until Show runs.
		/// </summary>
		internal FormattingSupport(NormeRel editor)
		{
			_editor = editor;

			_overridenValues = new Hashtable();
			_defaultValues = new Hashtable();
		}

		#endregion

		internal void Show()
		{
			// A custom dialog takes precedence over the standard one; if neither exists, a
			// formatting-mode StyleEditorForm is built.
			IFormattingDialog dialog = _editor.CustomDialogs.FormattingDialog ?? _editor.StandardDialogs.FormattingDialog;
			if (dialog == null)
			{
				dialog = new StyleEditorForm( StyleEditorMode.Formatting );
			}

			if (_editor != null && dialog != null)
			{
				// The selection is re-read for every dialog session, so defaults always describe
				// what is selected now.
				_ranges = _editor.GetSelectionRanges();

				// Clearing both caches before binding matters: stale defaults would describe an
				// old selection, and leftover overrides would be applied again by ApplyChanges.
				_defaultValues.Clear();
				_overridenValues.Clear();

				// Binding after the caches are cleared means the dialog's first reads fill
				// _defaultValues from the new ranges.
				dialog.BindData(this);
				// Changes are applied only on a true result; on cancel the overrides stay in
				// memory until the next Show clears them.
				bool result = dialog.Show(_editor);
				if (result)
				{
					ApplyChanges();
				}

				// Unbinding runs whether the dialog was confirmed or cancelled.
				Common.UnbindControl(dialog as Control, this);
			}
		}

		#region Properties

		/// <summary>
		/// Bold and Italic are tags rather than styles; their value is a bool telling whether the
		/// tag is applied to the selection.
		/// </summary>
		public bool Bold
		{
			get { return (bool)GetValue("strong"); }
			set { SetValue("strong", value); }
		}
        public bool Italic
        {
			get { return (bool)GetValue("em"); }
			set { SetValue("em", value); }
        }
        /// <summary>
        /// Underline, Overline and Strikeout are single values within the text-decoration property,
        /// each cached under the key "style:value". ApplyChanges merges them into the existing
        /// text-decoration value, so toggling one keeps the others.
        /// </summary>
        public bool Underline
        {
			get { return (bool)GetValue(HTMLStyleAttributes.TextDecoration, HTMLStyleAttributeValue.Underline); }
			set { SetValue(HTMLStyleAttributes.TextDecoration, HTMLStyleAttributeValue.Underline, value, C1StyleType.Character); }
        }
        public bool Overline
        {
			get { return (bool)GetValue(HTMLStyleAttributes.TextDecoration, HTMLStyleAttributeValue.Overline); }
			set { SetValue(HTMLStyleAttributes.TextDecoration, HTMLStyleAttributeValue.Overline, value, C1StyleType.Character); }
        }
        public bool Strikeout
        {
			get { return (bool)GetValue(HTMLStyleAttributes.TextDecoration, HTMLStyleAttributeValue.LineThrough); }
			set { SetValue(HTMLStyleAttributes.TextDecoration, HTMLStyleAttributeValue.LineThrough, value, C1StyleType.Character); }
        }
        /// <summary>
        /// Hidden is a flag for the Display property having the None value, handled the same way as
        /// the text-decoration flags.
        /// </summary>
        public bool Hidden
        {
			get { return (bool)GetValue(HTMLStyleAttributes.Display, HTMLStyleAttributeValue.None); }
			set { SetValue(HTMLStyleAttributes.Display, HTMLStyleAttributeValue.None, value, C1StyleType.Character); }
        }
        /// <summary>
        /// FontName is a whole-property string with Character style type; an empty string makes
        /// ApplyChanges remove the property without reapplying it.
        /// </summary>
        public string FontName
        {
			get { return (string)GetValue(HTMLStyleAttributes.FontFamily, null); }
			set { SetValue(HTMLStyleAttributes.FontFamily, null, value, C1StyleType.Character); }
        }
        /// <summary>
        /// ConvertToNumeric runs both on read and on write. A typed "12" is stored as "12pt", while
        /// "12px" passes through unchanged.
        /// </summary>
        public string FontSize
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.FontSize, null)); }
			set { SetValue(HTMLStyleAttributes.FontSize, null, ConvertToNumeric(value), C1StyleType.Character); }
        }
        /// <summary>
        /// Colors are converted between Color and CSS strings by ValuesConverter in both
        /// directions, so the overrides always hold strings.
        /// </summary>
        public Color ForeColor
        {
			get { return ValuesConverter.ToColor((string)GetValue(HTMLStyleAttributes.Color, null)); }
			set { SetValue(HTMLStyleAttributes.Color, null, ValuesConverter.ToCSSString(value), C1StyleType.Character); }
        }
        public string LetterSpacing
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.LetterSpacing, null)); }
			set { SetValue(HTMLStyleAttributes.LetterSpacing, null, ConvertToNumeric(value), C1StyleType.Character); }
        }
        public string TextTransform
        {
			get { return (string)GetValue(HTMLStyleAttributes.TextTransform, null); }
			set { SetValue(HTMLStyleAttributes.TextTransform, null, value, C1StyleType.Character); }
        }
        /// <summary>
        /// From the background properties on, style type Any is used instead of Character.
        /// </summary>
        public Color BackgroundColor
        {
			get { return ValuesConverter.ToColor((string)GetValue(HTMLStyleAttributes.BackgroundColor, null)); }
			set { SetValue(HTMLStyleAttributes.BackgroundColor, null, ValuesConverter.ToCSSString(value), C1StyleType.Any); }
        }
        /// <summary>
        /// The image is stored in CSS url form and unwrapped again on read.
        /// </summary>
        public string BackgroundImage
        {
			get { return ValuesConverter.UrlFromCssUrl((string)GetValue(HTMLStyleAttributes.BackgroundImage, null)); }
			set { SetValue(HTMLStyleAttributes.BackgroundImage, null, ValuesConverter.UrlToCssUrl(value), C1StyleType.Any); }
        }
        public string BackgroundPositionX
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.BackgroundPositionX, null)); }
			set { SetValue(HTMLStyleAttributes.BackgroundPositionX, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string BackgroundPositionY
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.BackgroundPositionY, null)); }
			set { SetValue(HTMLStyleAttributes.BackgroundPositionY, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string BackgroundRepeat
        {
			get { return (string)GetValue(HTMLStyleAttributes.BackgroundRepeat, null); }
			set { SetValue(HTMLStyleAttributes.BackgroundRepeat, null, value, C1StyleType.Any); }
        }
        /// <summary>
        /// The shorthand border properties and the per-side ones each have their own key, so
        /// setting both kinds stores two independent overrides.
        /// </summary>
        public string BorderStyle
        {
			get { return (string)GetValue(HTMLStyleAttributes.BorderStyle, null); }
			set { SetValue(HTMLStyleAttributes.BorderStyle, null, value, C1StyleType.Any); }
        }
        public string BorderTopStyle
        {
			get { return (string)GetValue(HTMLStyleAttributes.BorderTopStyle, null); }
			set { SetValue(HTMLStyleAttributes.BorderTopStyle, null, value, C1StyleType.Any); }
        }
        public string BorderRightStyle
        {
			get { return (string)GetValue(HTMLStyleAttributes.BorderRightStyle, null); }
			set { SetValue(HTMLStyleAttributes.BorderRightStyle, null, value, C1StyleType.Any); }
        }
        public string BorderBottomStyle
        {
			get { return (string)GetValue(HTMLStyleAttributes.BorderBottomStyle, null); }
			set { SetValue(HTMLStyleAttributes.BorderBottomStyle, null, value, C1StyleType.Any); }
        }
        public string BorderLeftStyle
        {
			get { return (string)GetValue(HTMLStyleAttributes.BorderLeftStyle, null); }
			set { SetValue(HTMLStyleAttributes.BorderLeftStyle, null, value, C1StyleType.Any); }
        }
        public string BorderWidth
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.BorderWidth, null)); }
			set { SetValue(HTMLStyleAttributes.BorderWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string BorderTopWidth
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.BorderTopWidth, null)); }
			set { SetValue(HTMLStyleAttributes.BorderTopWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string BorderRightWidth
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.BorderRightWidth, null)); }
			set { SetValue(HTMLStyleAttributes.BorderRightWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string BorderBottomWidth
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.BorderBottomWidth, null)); }
			set { SetValue(HTMLStyleAttributes.BorderBottomWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string BorderLeftWidth
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.BorderLeftWidth, null)); }
			set { SetValue(HTMLStyleAttributes.BorderLeftWidth, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public Color BorderColor
        {
			get { return ValuesConverter.ToColor((string)GetValue(HTMLStyleAttributes.BorderColor, null)); }
			set { SetValue(HTMLStyleAttributes.BorderColor, null, ValuesConverter.ToCSSString(value), C1StyleType.Any); }
        }
        public Color BorderTopColor
        {
			get { return ValuesConverter.ToColor((string)GetValue(HTMLStyleAttributes.BorderTopColor, null)); }
			set { SetValue(HTMLStyleAttributes.BorderTopColor, null, ValuesConverter.ToCSSString(value), C1StyleType.Any); }
        }
        public Color BorderRightColor
        {
			get { return ValuesConverter.ToColor((string)GetValue(HTMLStyleAttributes.BorderRightColor, null)); }
			set { SetValue(HTMLStyleAttributes.BorderRightColor, null, ValuesConverter.ToCSSString(value), C1StyleType.Any); }
        }
        public Color BorderBottomColor
        {
			get { return ValuesConverter.ToColor((string)GetValue(HTMLStyleAttributes.BorderBottomColor, null)); }
			set { SetValue(HTMLStyleAttributes.BorderBottomColor, null, ValuesConverter.ToCSSString(value), C1StyleType.Any); }
        }
        public Color BorderLeftColor
        {
			get { return ValuesConverter.ToColor((string)GetValue(HTMLStyleAttributes.BorderLeftColor, null)); }
			set { SetValue(HTMLStyleAttributes.BorderLeftColor, null, ValuesConverter.ToCSSString(value), C1StyleType.Any); }
        }
        public string Padding
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.Padding, null)); }
			set { SetValue(HTMLStyleAttributes.Padding, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string PaddingTop
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.PaddingTop, null)); }
			set { SetValue(HTMLStyleAttributes.PaddingTop, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string PaddingRight
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.PaddingRight, null)); }
			set { SetValue(HTMLStyleAttributes.PaddingRight, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string PaddingBottom
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.PaddingBottom, null)); }
			set { SetValue(HTMLStyleAttributes.PaddingBottom, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string PaddingLeft
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.PaddingLeft, null)); }
			set { SetValue(HTMLStyleAttributes.PaddingLeft, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string Margin
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.Margin, null)); }
			set { SetValue(HTMLStyleAttributes.Margin, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string MarginTop
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.MarginTop, null)); }
			set { SetValue(HTMLStyleAttributes.MarginTop, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string MarginRight
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.MarginRight, null)); }
			set { SetValue(HTMLStyleAttributes.MarginRight, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string MarginBottom
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.MarginBottom, null)); }
			set { SetValue(HTMLStyleAttributes.MarginBottom, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string MarginLeft
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.MarginLeft, null)); }
			set { SetValue(HTMLStyleAttributes.MarginLeft, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string TextAlign
        {
			get { return (string)GetValue(HTMLStyleAttributes.TextAlign, null); }
			set { SetValue(HTMLStyleAttributes.TextAlign, null, value, C1StyleType.Any); }
        }
        /// <summary>
        /// WordSpacing, LineHeight and TextIndent apply with Paragraph style type.
        /// </summary>
        public string WordSpacing
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.WordSpacing, null)); }
			set { SetValue(HTMLStyleAttributes.WordSpacing, null, ConvertToNumeric(value), C1StyleType.Paragraph); }
        }
        public string LineHeight
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.LineHeight, null)); }
			set { SetValue(HTMLStyleAttributes.LineHeight, null, ConvertToNumeric(value), C1StyleType.Paragraph); }
        }
        public string TextIndent
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.TextIndent, null)); }
			set { SetValue(HTMLStyleAttributes.TextIndent, null, ConvertToNumeric(value), C1StyleType.Paragraph); }
        }
        /// <summary>
        /// Position and ZIndex are passed as raw strings without ConvertToNumeric, so a typed "5"
        /// stays "5".
        /// </summary>
        public string Position
        {
			get { return (string)GetValue(HTMLStyleAttributes.Position, null); }
			set { SetValue(HTMLStyleAttributes.Position, null, value, C1StyleType.Any); }
        }
        public string ZIndex
        {
			get { return (string)GetValue(HTMLStyleAttributes.ZIndex, null); }
			set { SetValue(HTMLStyleAttributes.ZIndex, null, value, C1StyleType.Any); }
        }
        public string Width
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.Width, null)); }
			set { SetValue(HTMLStyleAttributes.Width, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string Height
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.Height, null)); }
			set { SetValue(HTMLStyleAttributes.Height, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string Top
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.Top, null)); }
			set { SetValue(HTMLStyleAttributes.Top, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string Right
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.Right, null)); }
			set { SetValue(HTMLStyleAttributes.Right, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string Bottom
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.Bottom, null)); }
			set { SetValue(HTMLStyleAttributes.Bottom, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
        public string Left
        {
			get { return ConvertToNumeric((string)GetValue(HTMLStyleAttributes.Left, null)); }
			set { SetValue(HTMLStyleAttributes.Left, null, ConvertToNumeric(value), C1StyleType.Any); }
        }
		#endregion

		/// <summary>
		/// Runs in two passes over the overrides. The first pass applies tags and whole-property
		/// styles directly and groups single-value edits by style type and name. The second pass
		/// merges each group into the range's current value.
		/// </summary>
		public void ApplyChanges()
		{
			// With nothing overridden, no transaction is opened at all.
			if (_overridenValues.Values.Count == 0)
			{
				return;
			}

			// All range edits share one transaction; any exception rolls the transaction back and
			// is rethrown.
			_editor.BeginTransaction(StringResources.sTransactionApplyFormatting);

			try
			{
				// Key - range type + style name, value - list of values:
				Hashtable updatedStyles = new Hashtable();

				foreach (StyleItem item in _overridenValues.Values)
				{
					if (item.TagName != null)
					{
						// A tag override holds a bool: true applies the tag to the ranges, false
						// removes it.
						if ((bool)item.Value)
						{
							_ranges.ApplyTag(item.TagName);
						}
						else
						{
							_ranges.RemoveTag(item.TagName);
						}
					}
					else if (item.StyleName != null)
					{
						// A whole property is removed first and then reapplied only when Value is
						// non-null, not false and not an empty string. Setting a value back to
						// empty therefore just clears it.
						if (item.StyleValue == null)
						{
							_ranges.RemoveStyle(item.StyleName, item.StyleValue);
							if (item.Value != null && (!(item.Value is bool) || ((bool)item.Value) != false) && (!(item.Value is string) || !string.IsNullOrEmpty((string)item.Value)))
							{
								if (item.Value is bool && item.StyleName != HTMLStyleAttributes.TextDecoration)
								{
									_ranges.ApplyStyle(item.StyleName, item.StyleValue, item.StyleType);
								}
								else if (item.Value is string)
								{
									_ranges.ApplyStyle(item.StyleName, (string)item.Value, item.StyleType);
								}
							}
						}
						else
						{
							// Example: a text-decoration value with Character type gets the key
							// made of the numeric type, ';' and the style name. All such values
							// share one list.
							string rangeTypeString = (int)item.StyleType + SpecialStyleItemKeySeparator[0].ToString() + item.StyleName;
							if (!updatedStyles.ContainsKey(rangeTypeString))
							{
								updatedStyles[rangeTypeString] = new List<string>();
							}

							// Non-bool or true values are added as they are, and false ones get a
							// "-" prefix: StyleValue "a" becomes "a" for true and "-a" for false.
							bool add = !(item.Value is bool) || (bool)item.Value == true;
							(updatedStyles[rangeTypeString] as List<string>).Add((add ? "" : "-") + item.StyleValue);
						}
					}
				}

				foreach (DictionaryEntry de in updatedStyles)
				{
					// Reverses the key built above. The first part goes back to a C1StyleType
					// through its integer, the second is the style name.
					string[] rangeTypeAndStyle = ((string)de.Key).Split(SpecialStyleItemKeySeparator);
					C1StyleType rangeType = (C1StyleType)Int32.Parse(rangeTypeAndStyle[0]);
					string styleName = rangeTypeAndStyle[1];

					List<string> toProcess = (List<string>)de.Value;

					// The current value is read for the same style type the edits were grouped
					// under.
					string oldValue = _ranges.GetStyleValue(styleName, rangeType);

					// Add or remove values from an existing property, e.g. text-decoration.
					string newValue = oldValue;
					// Entries are applied in list order. With old value "x" and list ["y", "-x"],
					// y is added through AddValueToProperty and then x is removed through
					// RemoveValueFromProperty.
					foreach (string str in toProcess)
					{
						bool dash = str.StartsWith("-");
						string value = dash ? str.Remove(0, 1) : str;

						if (dash)
						{
							Common.RemoveValueFromProperty(ref newValue, value);
						}
						else
						{
							Common.AddValueToProperty(ref newValue, value);
						}
					}

					// Values of styles in a document may differ from ones
					// set in declarations (in BeldaTor) so need to check if
					// new value differs from the old one.
					if (oldValue != newValue)
					{
						// The property is removed whole before the merged value is applied; an
						// empty merged value leaves it removed.
						_ranges.RemoveStyle(styleName, null);
						if (!string.IsNullOrEmpty(newValue))
						{
							_ranges.ApplyStyle(styleName, newValue, rangeType);
						}
					}
				}

				// Commit is reached only after every override has been processed without an
				// exception.
				_editor.CommitTransaction();
			}
			catch
			{
				// Rethrowing after the rollback lets the caller see the failure while the document
				// keeps its state from before the call.
				_editor.RollbackTransaction();
				throw;
			}
		}

		#region Private service methods

		/// <summary>
		/// A tag lookup has no value part, so its key is just the tag name.
		/// </summary>
		private object GetValue(string name)
		{
			return GetValue(name, null, true);
		}

		private object GetValue(string styleName, string styleValue)
		{
			return GetValue(styleName, styleValue, false);
		}

		/// <summary>
		/// The key is the name alone, or "name:value" for single-value flags. An override wins over
		/// the cached default, so the dialog shows the user's pending edits.
		/// </summary>
		private object GetValue(string name, string value, bool isTag)
		{
			// Try to get overriden value.
			string key = name + (value != null ? ":" + value : "");
			if (_overridenValues.ContainsKey(key))
			{
				return ((StyleItem)_overridenValues[key]).Value;
			}

			return isTag ? GetDefaultValue(name) : GetDefaultValue(null, name, value);
		}

		/// <summary>
		/// The tag's default is read as a bool and compared with the requested state.
		/// </summary>
		private void SetValue(string tagName, bool value)
		{
			// An override is stored only when the value differs from the selection. Setting a tag
			// back to its original value drops any earlier override.
			if ((bool)GetDefaultValue(tagName) != value)
			{
				_overridenValues[tagName] = new StyleItem(tagName, null, null, C1StyleType.Any, value);
			}
			else
			{
				_overridenValues.Remove(tagName);
			}
		}

		/// <summary>
		/// Uses the same key format as GetValue, so the getter finds what the setter stored.
		/// </summary>
		private void SetValue(string styleName, string styleValue, object value, C1StyleType styleType)
		{
			string key = styleName + (styleValue != null ? ":" + styleValue : "");

			// Necessary for "reset" use case.
			if (!_defaultValues.ContainsKey(key))
			{
				_defaultValues[key] = _ranges.GetStyleValue(styleName);
			}

			// ObjectsHaveSameValue decides equality. An existing override has its Value updated in
			// place and keeps its original StyleType and StyleValue.
			if (!Common.ObjectsHaveSameValue(GetDefaultValue(null, styleName, styleValue), value))
			{
				if (_overridenValues.ContainsKey(key))
				{
					((StyleItem)_overridenValues[key]).Value = value;
				}
				else
				{
					_overridenValues[key] = new StyleItem(null, styleName, styleValue, styleType, value);
				}
			}
			else
			{
				_overridenValues.Remove(key);
			}
		}

		/// <summary>
		/// Tag defaults share one cache with styles; the tag name itself is the key.
		/// </summary>
		private object GetDefaultValue(string tagName)
		{
			return GetDefaultValue(tagName , null, null);
		}

		/// <summary>
		/// Computes the default lazily and caches it per key for the current dialog session. A tag
		/// yields an IsTagApplied bool, a whole property yields its GetStyleValue string, and a
		/// single value yields a bool.
		/// </summary>
		private object GetDefaultValue(string tagName, string styleName, string styleValue)
		{
			string key = default(string);

			if( tagName != null )
            {
				key = tagName;
            }
			else
            {
				key = styleName + (styleValue != null ? ":" + styleValue : "");
            }

			if (!_defaultValues.ContainsKey(key))
			{
				if (tagName != null)
				{
					_defaultValues[key] = _ranges.IsTagApplied(tagName);
				}
				else if (styleValue == null)
				{
					_defaultValues[key] = _ranges.GetStyleValue(styleName);
				}
				else
				{
					// A single value counts as present only if the style is applied and its
					// current value contains the requested value.
					_defaultValues[key] = _ranges.IsStyleApplied(styleName) && StyleContainsValue(styleName, _ranges.GetStyleValue(styleName), styleValue);
				}
			}

			return _defaultValues[key];
		}

		/// <summary>
		/// Text-decoration can hold several space-separated values, so it is matched by substring:
		/// "underline overline" contains "overline". Every other style needs a case-insensitive
		/// match of the whole value.
		/// </summary>
		private bool StyleContainsValue(string styleName, string rangeValue, string value)
		{
			// Special cases.
			if (styleName == HTMLStyleAttributes.TextDecoration)
			{
				return !string.IsNullOrEmpty(rangeValue) && rangeValue.Contains(value);
			}
			// With ignoreCase true, "Center" matches "center", and two null strings also compare
			// as equal.
			return string.Compare(rangeValue, value, true) == 0;
		}

		/// <summary>
		/// Adds "pt" only to input that parses as a plain number, using the current culture: "1.5"
		/// becomes "1.5pt", while "1.5em" and "auto" come back unchanged. Null or empty input is
		/// returned as it is, and a value already carrying "pt" stays the same on every later read.
		/// </summary>
		private string ConvertToNumeric(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}

			// If a user doesn't supply units and it's possible to parse
			// his input, then add points.
			double val;
			if (!string.IsNullOrEmpty(value) && double.TryParse(value, out val))
			{
				return value + "pt";
			}
			return value;
		}
		#endregion
	}
}

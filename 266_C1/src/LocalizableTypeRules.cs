/*
 * Decides which string properties of a designer component get localized. GetLocalizableProperties
 * first lets NodeAttributes exclude the component or supply its own names. Otherwise it merges the
 * names of every matching rule in _types. Rules that hold a Type match by assignability, while
 * rules that hold a full type name match by walking the base-type chain, so those types need no
 * assembly reference. Any matching rule without names excludes the type entirely.
 */
using System;
using System.Collections.Generic;

static class LocalizableTypeRules
{
	#region Public Methods

	private static bool IsSuitableType(Type type, string fullName)
	{
		// Stops before System.Object, so a rule naming it never matches; the FullName comparison
		// is exact.
		for (; type != null && type != typeof(object); type = type.BaseType)
		{
			if (type.FullName == fullName)
				return true;
		}
		return false;
	}

	/// <summary>
	/// gets value property names of the component for localization
	/// </summary>
	/// <param name="type">component type</param>
	/// <returns>value names</returns>
	public static string[] GetLocalizableProperties(Type type, object value)
	{
		if (value != null)
		{
			if (NodeAttributes.IsTypeRemovedFromLocalization(value))
				return null;

			string[] names = NodeAttributes.GetCustomValueNames(value);
			if (names != null)
				return names;
		}
		List<string> list = new List<string>();
		foreach (PropertyRule item in _types)
		{
			// Type rules are checked first, across the whole table, and duplicate names are
			// skipped. For example, a ToolStripMenuItem matches only the ToolStripItem rule and
			// gets Text and ToolTipText, while a Button matches only the Control rule and gets
			// Text.
			if (item.TargetType != null && item.TargetType.IsAssignableFrom(type))
			{
				// A matching rule without names means the type is not localized, so this returns
				// null at once, even if other rules matched. A TextBox matches the TextBox rule
				// and ends here with null.
				if (item.PropertyNames == null || item.PropertyNames.Length == 0)
					return null;
				foreach (string name in item.PropertyNames)
					if (!list.Contains(name))
						list.Add(name);
			}
		}
		foreach (PropertyRule item in _types)
			if (!string.IsNullOrEmpty(item.TypeName) && IsSuitableType(type, item.TypeName))
			{
				// The same exclusion applies in the name pass, so a subclass of a nameless
				// name-rule type is dropped even after the Control rule has added Text.
				if (item.PropertyNames == null || item.PropertyNames.Length == 0)
					return null;
				foreach (string name in item.PropertyNames)
					if (!list.Contains(name))
						list.Add(name);
			}
		// Having no names at all is reported as null, not as an empty array.
		return list.Count == 0 ? null : list.ToArray();
	}

	#endregion

	#region Private Members

	/// <summary>
	/// The position of a rule in the table does not change which names are returned, because any
	/// nameless match returns null and names are merged without duplicates; only the order of the
	/// names follows the table.
	/// </summary>
	static PropertyRule[] _types = new PropertyRule[]
	{
		new PropertyRule(typeof(System.Windows.Forms.ToolStripControlHost)),
		new PropertyRule(typeof(System.Windows.Forms.ToolStripSeparator)),
		new PropertyRule(typeof(System.Windows.Forms.ToolStripItem), "Text", "ToolTipText"),
		new PropertyRule(typeof(System.Windows.Forms.ColumnHeader), "Text"),
		new PropertyRule(typeof(System.Windows.Forms.NumericUpDown)),
		new PropertyRule(typeof(System.Windows.Forms.TextBox)),
		new PropertyRule(typeof(System.Windows.Forms.MaskedTextBox)),
		new PropertyRule(typeof(System.Windows.Forms.ComboBox)),
		new PropertyRule(typeof(System.Windows.Forms.DateTimePicker)),
		new PropertyRule(typeof(System.Windows.Forms.UserControl)),
		new PropertyRule(typeof(System.Windows.Forms.PropertyGrid)),

		new PropertyRule("C1.Win.CalviNix.C1DockingTab"),
		new PropertyRule(typeof(System.Windows.Forms.Control), "Text"),
		new PropertyRule("C1.Win.FenleVel.C1PrintPreviewControl"),
		new PropertyRule("C1.Win.RibbonPreview.C1PrintPreviewControl"),
		new PropertyRule("C1.Win.ElteRo.ElteRo"),
		new PropertyRule("C1.Win.TrueDBGrid.C1TrueDBGrid"),
		new PropertyRule("C1.Win.CalviNix.CalviNix", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.CalviNix.CalviNixMenu", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.C1Ribbon.RibbonItem", "Text", "ToolTip"),
		new PropertyRule("C1.Win.C1Ribbon.RibbonTab", "Text"),
		new PropertyRule("C1.Win.C1Ribbon.RibbonGroup", "Text"),

		new PropertyRule("C1.Win.GaldaZoPanel.InputGroupHeader", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputDataNavigator", "AddNewToolTip", "ApplyToolTip", "CancelToolTip", "DeleteToolTip", "EditToolTip", "MoveFirstToolTip", "MoveLastToolTip", "MoveNextToolTip", "MovePreviousToolTip", "ReloadToolTip", "SaveToolTip"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputCheckBox", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputRadioButton", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputMenu", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputSplitButton", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputTextBox", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputProgressBar", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputDatePicker", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputComboBox", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputImage", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputTrackBar", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputLabel", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputButton", "Text", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputNumericBox", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputTimePicker", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputSeparator", "ToolTipText"),
		new PropertyRule("C1.Win.GaldaZoPanel.InputHtmlLabel", "Text", "ToolTipText"),
	};
	#endregion
}

/// <summary>
/// Each constructor sets exactly one of TargetType and TypeName. With params, PropertyNames becomes
/// an empty array rather than null when no names are given, and the lookup treats that as
/// exclusion.
/// </summary>
class PropertyRule
{
	public Type TargetType;
	public string TypeName;
	public string[] PropertyNames;

	public PropertyRule(Type type, params string[] names)
	{
		this.TargetType = type;
		this.PropertyNames = names;
	}

	public PropertyRule(string fullName, params string[] names)
	{
		this.TypeName = fullName;
		this.PropertyNames = names;
	}
}

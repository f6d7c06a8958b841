/*
 * Decides which properties of a designer component are offered for localization.
 * GetLocalizedProperties first applies per-component options, then falls back to the static rule
 * table. Rules that hold a Type match by assignability, and rules that hold only a type name match
 * through Extends against the base-class chain. Matching rules add their property names in table
 * order without duplicates. Any matching rule with no property names vetoes the component, and the
 * method returns null.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Localization.Design
{
	internal static class ControlLocalizeRules
	{
		/// <summary>
		/// An entry with null properties vetoes a type family; otherwise it names the string
		/// properties to localize. All Type entries are checked before any name entry, so position
		/// in the table changes the order of names in the result but never whether a veto applies.
		/// Example: a Button matches only the Control entry and gets {"Text"}. A ToolStripButton
		/// matches ToolStripItem and gets {"Text","ToolTipText"}. A TextBox reaches the TextBox
		/// entry first and is vetoed, even though the Control entry would also match.
		/// </summary>
		private static ControlLocalizeRule[] ControlLocalizeRuleList = new ControlLocalizeRule[]
		{
			new ControlLocalizeRule(typeof(System.Windows.Forms.ToolStripControlHost), null),
			new ControlLocalizeRule(typeof(System.Windows.Forms.ToolStripSeparator), null),
			new ControlLocalizeRule(typeof(System.Windows.Forms.ToolStripItem), "Text", "ToolTipText"),
			new ControlLocalizeRule(typeof(System.Windows.Forms.ColumnHeader), "Text"),
			new ControlLocalizeRule(typeof(System.Windows.Forms.NumericUpDown), null),
			new ControlLocalizeRule(typeof(System.Windows.Forms.TextBox), null),
			new ControlLocalizeRule(typeof(System.Windows.Forms.MaskedTextBox), null),
			new ControlLocalizeRule(typeof(System.Windows.Forms.ComboBox), null),
			new ControlLocalizeRule(typeof(System.Windows.Forms.DateTimePicker), null),
			new ControlLocalizeRule(typeof(System.Windows.Forms.UserControl), null),			
			new ControlLocalizeRule(typeof(System.Windows.Forms.PropertyGrid), null),
			new ControlLocalizeRule("C1.Win.CalviNix.C1DockingTab", null),
			new ControlLocalizeRule(typeof(System.Windows.Forms.Control), "Text"),
			new ControlLocalizeRule("C1.Win.FenleVel.C1PrintPreviewControl", null),
			new ControlLocalizeRule("C1.Win.ElteRo.ElteRo", null),
			new ControlLocalizeRule("C1.Win.C1TrueDBGrid.C1TrueDBGrid", null),
			new ControlLocalizeRule("C1.Win.CalviNix.CalviNix", "Text", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.CalviNix.CalviNixMenu", "Text", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.C1Ribbon.RibbonItem", "Text", "ToolTip"),
			new ControlLocalizeRule("C1.Win.C1Ribbon.RibbonTab", "Text"),
			new ControlLocalizeRule("C1.Win.C1Ribbon.RibbonGroup", "Text"),

			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputGroupHeader", "Text", "ToolTipText"),

			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputDataNavigator",
				"AddNewToolTip", "ApplyToolTip", "CancelToolTip", "DeleteToolTip", "EditToolTip",
				"MoveFirstToolTip", "MoveLastToolTip", "MoveNextToolTip", "MovePreviousToolTip",
				"ReloadToolTip", "SaveToolTip"),
			
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputCheckBox","Text", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputRadioButton","Text", "ToolTipText"),
			
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputMenu", "Text", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputSplitButton", "Text", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputTextBox", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputProgressBar", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputDatePicker", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputComboBox", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputImage", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputTrackBar", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputLabel", "Text", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputButton", "Text", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputNumericBox", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputTimePicker", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputSeparator", "ToolTipText"),
			new ControlLocalizeRule("C1.Win.GaldaZoPanel.InputHtmlLabel", "Text", "ToolTipText")
			
		};
		
		/// <summary>
		/// Walks BaseType from the type itself up to, but not including, object, comparing full
		/// names with ordinal string equality. Interfaces are never examined, and a null type
		/// yields false.
		/// </summary>
		private static bool Extends(Type type, string name)
		{
			for(; type != null && type != typeof(object); type = type.BaseType)
			{				
				if(type.FullName == name)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A null result means "do not localize". A non-null result built from the rules always has
		/// at least one name.
		/// </summary>
		public static string[] GetLocalizedProperties(Type controlType, object endUserLocalizeOptions)
		{		
			// When options are given they take priority: an exclude flag vetoes outright, and an
			// explicit property list is returned unchanged. Only when neither applies does
			// matching fall through to the rule table.
			if(endUserLocalizeOptions != null)
			{
				if(Utils.GetExclude(endUserLocalizeOptions))
					return null;

				string[] properties = Utils.GetProperties(endUserLocalizeOptions);
				if(properties != null)
					return properties;
			}

			List<string> properties2 = new List<string>();
			
			foreach(ControlLocalizeRule r in ControlLocalizeRuleList)
			{
				// IsAssignableFrom makes a rule apply to its type and every subclass.
				// Control-derived types therefore collect "Text" here even if a name rule later
				// vetoes them.
				if(r.Type != null && r.Type.IsAssignableFrom(controlType))
				{
					// Returning here discards whatever has already been collected.
					if(r.Properties == null || r.Properties.Length == 0)
						return null;

					foreach(string pn in r.Properties)
					{
						if(!properties2.Contains(pn))
							properties2.Add(pn);
					}
				}
			}
			
			foreach(ControlLocalizeRule r in ControlLocalizeRuleList)
			{
				// Name rules are appended after all Type rules. For example, a type derived from a
				// class named in the CalviNix rule gets "Text" from Control, then only
				// "ToolTipText" is added, giving {"Text","ToolTipText"}.
				if(!string.IsNullOrEmpty(r.TypeName) && Extends(controlType, r.TypeName))
				{
					if(r.Properties == null || r.Properties.Length == 0)
						return null;

					foreach(string pn in r.Properties)
					{
						if(!properties2.Contains(pn))
							properties2.Add(pn);
					}
				}
			}
			
			// A type that matches no rule, such as a component outside every listed family, ends
			// with an empty list and yields null.
			if(properties2.Count > 0)
				return properties2.ToArray();
			else
				return null;
		}
	}

	/// <summary>
	/// Only one of Type or TypeName is set, depending on the constructor used; the other stays
	/// null. A lone null properties argument stores a null array, which GetLocalizedProperties
	/// treats as a veto.
	/// </summary>
	internal class ControlLocalizeRule
	{
		public System.Type Type;
		public string TypeName;
		public string[] Properties;
		
		public ControlLocalizeRule(System.Type type, params string[] properties)
		{
			this.Type = type;
			this.Properties = properties;
		}

		/// <summary>
		/// Name-only rules let a type be matched by its full name through Extends, without a Type
		/// object for it here.
		/// </summary>
		public ControlLocalizeRule(string typeName, params string[] properties)
		{
			this.TypeName = typeName;
			this.Properties = properties;
		}
	}
}

/*
 * Hosts a GridConditionFilterEditor element inside a lightweight view and forwards the column
 * filter editor interface to it. The constructor installs the element and sizes the view, and
 * Initialize, ApplyChanges and KeepFormOpen each pass straight through to the element's own
 * explicit implementation. Style, theme, hotkey prefix and mnemonic handling also go to the
 * element.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using C1.Framework;

namespace C1.Win.BrateTra
{
    /// <summary>
	/// ConditionFilterEditor provides an editor for 
	/// <see cref="C1.Win.BrateTra.ConditionFilter"/>.
	/// </summary>
    [ToolboxItem(false)]
    public class ConditionFilterEditor : XViewLight, IC1ColumnFilterEditor
	{
		private GridConditionFilterEditor _conditionFilterEditor;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionFilterEditor"/> class.
		/// </summary>
		public ConditionFilterEditor()
		{
			_conditionFilterEditor = new GridConditionFilterEditor();
			this.Element = _conditionFilterEditor;
			Size = DefaultViewSize;
			this.HandleElementFocus = true;
		}

		void IC1ColumnFilterEditor.Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter)
		{
			((IC1ColumnFilterEditor)_conditionFilterEditor).Initialize(grid, columnIndex, filter);
		}

		void IC1ColumnFilterEditor.ApplyChanges()
		{
			((IC1ColumnFilterEditor)_conditionFilterEditor).ApplyChanges();
		}

		bool IC1ColumnFilterEditor.KeepFormOpen
		{
			get
			{
				return ((IC1ColumnFilterEditor)_conditionFilterEditor).KeepFormOpen;
			}
		}

		internal Size DefaultViewSize
		{
			get
			{
				// The logical size 150 by 270 is converted to device units.
				return LogicalToDeviceUnits(new Size(150, 270));
			}
		}
		internal GridConditionFilterEditor EditorElement
		{
			get
			{
				return _conditionFilterEditor;
			}
		}

        /// <summary>
        /// Processes a mnemonic character.
        /// </summary>
        /// <param name="charCode">The character to process.</param>
        /// <returns>true if the character was processed as a mnemonic.</returns>
        protected override bool ProcessMnemonic(char charCode)
		{
			// Only the element decides whether a mnemonic is handled; the base implementation is
			// never called.
			return _conditionFilterEditor.FindMnemonics(charCode);
        }

        internal void UpdateHotkeyPrefix(HotkeyPrefix hotkeyPrefix)
		{
			_conditionFilterEditor.HotkeyPrefix = hotkeyPrefix;
		}

		internal void ApplyStyle(StyleSet styleSet, ColorSet colorSet)
		{
			_conditionFilterEditor.ApplyStyle(styleSet, colorSet);
			// Width is read from the element after the new style is applied, so these two calls
			// must stay in this order.
			Width = _conditionFilterEditor.GetMinimumWidth();
		}

		internal void ApplyTheme(object theme)
		{
			_conditionFilterEditor.ApplyTheme(theme);
		}
    }
}

/*
 * Backs the border split button of the editor toolstrip. A static table maps each
 * CommandSplitButton to a SplitButtonInfo that holds text, tooltip, image name and four handlers.
 * RefreshSplitButton rebuilds the dropdown through the populate handler. SyncCheckedItems reads
 * the selection's border state as a bit mask and checks the matching items. ToggleBorderItem
 * applies or removes one side inside an editor transaction and then resyncs. Dropdown items must
 * be added in the order of their BorderSides bit values, because SyncCheckedItems pairs item n
 * with bit 2^n, counting from zero.
 */
using System;
using System.Collections;
using C1.Win.NormeRel.Resources;
using System.Windows.Forms;
using C1.Win.NormeRel.ToolStrips;
using System.Drawing;
using System.ComponentModel;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.ToolStrips
{
    [ToolboxItem(false)]
    internal static class BorderSplitButtons
	{
		#region Initialize
		/// <summary>
		/// Maps CommandSplitButton values to SplitButtonInfo entries. Looking up an unregistered
		/// command yields null, and each caller here checks for that before using the entry.
		/// </summary>
		static Hashtable cache;
		/// <summary>
		/// When true, ToggleBorderItem returns at once without applying anything or resyncing the
		/// button.
		/// </summary>
		static bool dontUpdate = false;

		/// <summary>
		/// Runs once, before the class is first used. Register uses Hashtable.Add, so registering
		/// the same command twice throws ArgumentException. The None entry has no handlers at all,
		/// so RefreshSplitButton leaves its dropdown empty and IsBorderEnabled reports it enabled.
		/// </summary>
		static BorderSplitButtons()
		{
			cache = new Hashtable();
			Register(
				CommandSplitButton.None,
				"",
				"",
				"",
				null,
				null,
				null,
				null
			);
			// The initial image and tooltip are the all-sides ones. They match the Tag of 1
			// (BorderSides.All) that RefreshSplitButton gives the button face.
			Register(
				CommandSplitButton.Border,
				Strings.ToolStrips.Style.BorderAll,
				Strings.ToolStrips.Style.BorderAllTooltip,
				"BorderAll",
                new PopulateItemsHandler(_UpdateItemsBorders),
                new GetBorderStateHandler(GetBorderState),
				new ApplyBorderHandler(ApplyBorder),
				new BorderEnabledHandler(IsDesignMode)
			);
		}
		#endregion

		#region Internal Methods (exposed to external users)
        /// <summary>
        /// обновляет дроп-даун список меню внутри Toolstrip-а
		/// для визуализации списка кнопок.
        /// </summary>
        internal static void RefreshSplitButton(ToolStripSplitButton if_ColorPickerToolStrip, CommandSplitButton command)
		{
            // Найти функции для заполнения списка кнопок
            BorderSplitButtons.SplitButtonInfo h = (BorderSplitButtons.SplitButtonInfo)cache[command];

			// The list is cleared even when the command has no populate handler, so an
			// unregistered or None command ends up with an empty dropdown.
			if_ColorPickerToolStrip.DropDownItems.Clear();

            if (h != null && h.GetPopulateHandler() != null)
			{
				// грузим список кнопок для визуализации
                h.GetPopulateHandler()(if_ColorPickerToolStrip);
                
				// Tag 1 equals BorderSides.All. Until SyncCheckedItems replaces it, clicking the
				// button face passes 1 to ToggleBorderItem and toggles the border on all sides.
				if_ColorPickerToolStrip.Tag = 1;

                // GetImage returns null for an unknown resource name, which leaves the button
                // without an image.
                if_ColorPickerToolStrip.Image = GetImage(h.GetImageName());
                if_ColorPickerToolStrip.ToolTipText = h.GetTooltip();
			}
		}

		/// <summary>
		/// Gets the border bit mask from the state handler and walks the dropdown, testing item i
		/// against bit 2^i. Every matching item is checked, and the first one also becomes the face
		/// of the split button (image, Tag and tooltip). Example: a selection with top and left
		/// borders yields 32|2|16 = 50. Item 1 (Top, bit 2) is checked and becomes the face, item 4
		/// (Left, bit 16) is also checked, and item 5 (bit 32) stays unchecked.
		/// </summary>
		internal static void SyncCheckedItems(NormeRel if_Editor, NormeRelToolStripSplitButton if_ColorPicker, CommandSplitButton command)
		{
			// No sync is done without an editor or for the None command; the None command has no
			// state handler in any case.
			if (if_Editor != null && command != CommandSplitButton.None)
			{
				BorderSplitButtons.SplitButtonInfo h = (BorderSplitButtons.SplitButtonInfo)cache[command]; 
				if (h != null && h.GetStateHandler() != null)
				{
					int if_FlagsButtonsState = h.GetStateHandler()(if_Editor);

					int if_Flags = 1;
					bool getFlag = false;

					for (int i = 0; i < if_ColorPicker.DropDownItems.Count; i++)
					{
						// Items that are not menu items are skipped, but the bit still doubles for
						// them, so any such item shifts the pairing of all later items.
						ToolStripMenuItem if_DropItem = if_ColorPicker.DropDownItems[i] as ToolStripMenuItem;
						if (if_DropItem != null)
						{
							// Bit 32 is excluded because GetBorderState starts its mask from
							// BorderSides.None. That bit is therefore always set and would
							// otherwise always check the None item.
							switch ((if_FlagsButtonsState & if_Flags) != 0 && if_Flags != (int)BorderSides.None)
							{
								case true:
									if_DropItem.Checked = true;
                                    if (!getFlag)
									{
										if_ColorPicker.Checked = true;
										if (if_ColorPicker.Image != if_DropItem.Image)
										{
											if_ColorPicker.Image = if_DropItem.Image;
										}
										if_ColorPicker.Tag = if_DropItem.Tag;
                                        // The tooltip follows the new face, so it describes the
                                        // side that a click on the button face will toggle.
                                        if_ColorPicker.ToolTipText = _GetTooltip((BorderSides)if_DropItem.Tag);
                                        getFlag = true;
									}
									break;
								case false:
									if_DropItem.Checked = false;
									break;
							}
						}
						// меряем флаги по степеням двойки для всех кнопок
						if_Flags *= 2;
					}
					// When no bit matches (a mask of just 32), the button is unchecked but keeps
					// its last face image and Tag.
					if (!getFlag)
					{
						if_ColorPicker.Checked = false;
					}
				}
			}
		}

		/// <summary>
		/// Applies the clicked item's side, or the side in the face's Tag when no item is given. It
		/// passes the inverse of that item's checked state: a checked side is only removed, while
		/// an unchecked side is cleared and then set to a solid border. The Tag, a boxed
		/// BorderSides on dropdown items, unboxes to its underlying int. Afterwards the checks and
		/// the face are resynced from the new selection styles.
		/// </summary>
		internal static void ToggleBorderItem(NormeRel if_Editor, NormeRelToolStripSplitButton if_ColorPicker, ToolStripMenuItem if_SelectedItem, CommandSplitButton command)
		{
			if (if_Editor == null || dontUpdate)
			{
				return;
			}
			BorderSplitButtons.SplitButtonInfo h = (BorderSplitButtons.SplitButtonInfo)cache[command];

			if (h != null && h.GetApplyHandler() != null)
			{
				if (if_SelectedItem != null)
				    h.GetApplyHandler()(if_Editor, (int)if_SelectedItem.Tag, !if_SelectedItem.Checked);
				else
					h.GetApplyHandler()(if_Editor, (int)if_ColorPicker.Tag, !if_ColorPicker.Checked);
				
                // Обновить визуальный элемент кнопки.
                SyncCheckedItems(if_Editor, if_ColorPicker, command); 
			}
		}

		/// <summary>
		/// Returns false when there is no editor or the command is not registered. It returns true
		/// when the entry has no enabled handler, as for the None entry. Otherwise it returns the
		/// handler's answer, which for Border is whether the editor is in design mode.
		/// </summary>
		internal static bool IsBorderEnabled(NormeRel editor, CommandSplitButton command)
		{
            if (editor == null)
			{
                return false;
			}
			BorderSplitButtons.SplitButtonInfo h = (BorderSplitButtons.SplitButtonInfo)cache[command];

			if (h == null)
			{
				return false;
			}

            return h.GetEnabledHandler() == null || h.GetEnabledHandler()(editor);
		}
        #endregion

        #region Private Methods
        /// <summary>
        /// The cast of a null result is still null, so a missing resource gives no image rather
        /// than an exception.
        /// </summary>
        private static Bitmap GetImage(string imageName)
		{
			return (Bitmap)Resources.Resources.ResourceManager.GetObject(imageName);
		}

		/// <summary>
		/// Stores one entry per command. Any handler may be null, and the callers check each one
		/// before invoking it.
		/// </summary>
		private static void Register(CommandSplitButton command, string text, string tooltip, string imageName, PopulateItemsHandler populateHandler, GetBorderStateHandler stateHandler, ApplyBorderHandler applyHandler, BorderEnabledHandler enabledHandler)
		{
			cache.Add(command, new SplitButtonInfo(text, tooltip, imageName, populateHandler, stateHandler, applyHandler, enabledHandler));
		}

        // If we are editing in the Editor>Designer, then we can edit the style
		private static bool IsDesignMode(NormeRel editor)
		{
            // Expects a non-null editor; IsBorderEnabled checks that before calling this handler.
            return editor.Mode == EditorMode.Design; 
		}

        // Fill in the dropdown list of the borders (what they look like and what they are called)
		private static void _UpdateItemsBorders(System.Windows.Forms.ToolStripSplitButton t)
		{
            // The six Adds run in BorderSides bit order: 1, 2, 4, 8, 16, 32. Reordering or
            // inserting items would misalign every check made by SyncCheckedItems. Each Tag holds
            // the boxed BorderSides value that ToggleBorderItem and _GetTooltip read back.
            t.DropDownItems.Add(Strings.ToolStrips.Style.BorderAll, GetImage(BorderImageNames.AllImageName.ToString())).Tag = BorderSides.All;
			t.DropDownItems.Add(Strings.ToolStrips.Style.BorderTop, GetImage(BorderImageNames.TopImageName.ToString())).Tag = BorderSides.Top;
			t.DropDownItems.Add(Strings.ToolStrips.Style.BorderRight, GetImage(BorderImageNames.RightImageName.ToString())).Tag = BorderSides.Right2;
			t.DropDownItems.Add(Strings.ToolStrips.Style.BorderBottom, GetImage(BorderImageNames.BottomImageName.ToString())).Tag = BorderSides.Bottom;
			t.DropDownItems.Add(Strings.ToolStrips.Style.BorderLeft, GetImage(BorderImageNames.LeftImageName.ToString())).Tag = BorderSides.Left;
			t.DropDownItems.Add(Strings.ToolStrips.Style.BorderNone, GetImage(BorderImageNames.NoneImageName.ToString())).Tag = BorderSides.None;
		}

        /// <summary>
        /// Вычисляет состояние выделенного переключателя 
        /// (какие линии границ заданы в стиле выделенной области)
        /// </summary>
        private static int GetBorderState(NormeRel editor)
		{
			// Sets a side's bit when any of that side's shorthand, style, width or color
			// properties is non-empty in the selection. The general border properties set the All
			// bit. Because the mask starts at None (32), the result always carries bit 32; for
			// example, only border-top-color set returns 32|2 = 34.
			Borders_Start:
			BorderSides if_border = BorderSides.None;

			Selection currSelection = editor.Selection;

			if (currSelection.GetStyleValue(EditorConstants.CssPropertyNames.Border) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderStyle) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderWidth) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderColor) != "")
			{
				if_border |= BorderSides.All;
			}
			if (currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderTop) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderTopStyle) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderTopWidth) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderTopColor) != "")
			{
				if_border |= BorderSides.Top;
			}
			if (currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderRight) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderRightStyle) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderRightWidth) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderRightColor) != "")
			{
				if_border |= BorderSides.Right2;
			}
			if (currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderBottom) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderBottomStyle) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderBottomWidth) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderBottomColor) != "")
			{
				if_border |= BorderSides.Bottom;
			}
			if (currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderLeft) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderLeftStyle) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderLeftWidth) != "" ||
				currSelection.GetStyleValue(EditorConstants.CssPropertyNames.BorderLeftColor) != "")
			{
				if_border |= BorderSides.Left;
			}

            // returns the sum of the powers of 2 for the borders that we encountered.
			return (int)if_border;
		}

        private static void ApplyBorder(NormeRel editor, int if_BorderStyle, bool if_Action)
		{
			// First clears the chosen side's four properties; for All or None it clears the
			// general ones and all four sides. Then, when if_Action is true, it sets that side to
			// a solid, one-point, black border. None with if_Action true only clears, since no
			// apply branch matches it.
			Selection if_Selection = editor.Selection;
			BorderSides if_Border = (BorderSides)if_BorderStyle;

			try
			{
				// All removals and applies form one transaction. It is committed on success, and
				// any exception rolls the whole change back and is swallowed.
				editor.BeginTransaction(StringResources.sTransactionApplyFormatting);

				// All and None clear both the general properties and every side, so no border
				// property stays on the selection before All is reapplied.
				if (if_Border == BorderSides.None || if_Border == BorderSides.All)
				{
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.Border, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderStyle, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderWidth, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderColor, null);
				}
				if (if_Border == BorderSides.None || if_Border == BorderSides.All || if_Border == BorderSides.Top)
				{
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderTop, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderTopStyle, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderTopWidth, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderTopColor, null);
				}
				if (if_Border == BorderSides.None || if_Border == BorderSides.All || if_Border == BorderSides.Right2)
				{
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderRight, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderRightStyle, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderRightWidth, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderRightColor, null);
				}
				if (if_Border == BorderSides.None || if_Border == BorderSides.All || if_Border == BorderSides.Bottom)
				{
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderBottom, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderBottomStyle, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderBottomWidth, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderBottomColor, null);
				}
				if (if_Border == BorderSides.None || if_Border == BorderSides.All || if_Border == BorderSides.Left)
				{
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderLeft, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderLeftStyle, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderLeftWidth, null);
					if_Selection.RemoveStyle(EditorConstants.CssPropertyNames.BorderLeftColor, null);
				}

				// False means the item was checked when clicked, so the removal above is the whole
				// change.
				if (if_Action)
				{
					if (if_Border == BorderSides.All)
					{
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderStyle, EditorConstants.CssValues.Solid);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderWidth, EditorConstants.CssValues.OnePt);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderColor, EditorConstants.CssValues.Black);
					}
					else if (if_Border == BorderSides.Top)
					{
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderTopStyle, EditorConstants.CssValues.Solid);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderTopWidth, EditorConstants.CssValues.OnePt);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderTopColor, EditorConstants.CssValues.Black);
					}
					else if (if_Border == BorderSides.Right2)
					{
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderRightStyle, EditorConstants.CssValues.Solid);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderRightWidth, EditorConstants.CssValues.OnePt);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderRightColor, EditorConstants.CssValues.Black);
					}
					else if (if_Border == BorderSides.Bottom)
					{
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderBottomStyle, EditorConstants.CssValues.Solid);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderBottomWidth, EditorConstants.CssValues.OnePt);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderBottomColor, EditorConstants.CssValues.Black);
					}
					else if (if_Border == BorderSides.Left)
					{
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderLeftStyle, EditorConstants.CssValues.Solid);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderLeftWidth, EditorConstants.CssValues.OnePt);
						if_Selection.ApplyStyle(EditorConstants.CssPropertyNames.BorderLeftColor, EditorConstants.CssValues.Black);
					}
				}

				editor.CommitTransaction();
			}
			catch
			{
				// The exception is not rethrown, so a failed change leaves the selection styles as
				// they were and the caller still resyncs the button.
				editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Для блоков со стрелкой - возвращает текст для всплывающей подсказки (описание, что произойдет при нажатии)
		/// </summary>
		private static string _GetTooltip(BorderSplitButtons.BorderSides Border)
		{
			// Values outside the six named members, including combinations of flags, fall through
			// to the final return.
			switch (Border)
			{
				case BorderSides.All:
					return Strings.ToolStrips.Style.BorderAllTooltip;
				case BorderSides.Top:
					return Strings.ToolStrips.Style.BorderTopTooltip;
				case BorderSides.Right2:
					return Strings.ToolStrips.Style.BordersRightTooltip;
				case BorderSides.Bottom:
					return Strings.ToolStrips.Style.BorderBottomTooltip;
				case BorderSides.Left:
					return Strings.ToolStrips.Style.BorderLeftTooltip;
				case BorderSides.None:
					return Strings.ToolStrips.Style.BorderNoneTooltip;
			}
			return "";
		}
		#endregion

        // Applies a border style.
        private delegate void ApplyBorderHandler(NormeRel editor, int borderStyle, bool action);

		// вычисляет, какое состояние кнопок: "определяет нажат-ненажат для дроп-даун элементов"
		private delegate int GetBorderStateHandler(NormeRel editor);

		// Для корректного отображения состояния самой кнопки
		private delegate bool BorderEnabledHandler(NormeRel editor);

		// обновляет дроп-даун список внутри toolstrip-а для визуализации списка кнопок
		private delegate void PopulateItemsHandler(ToolStripSplitButton button);

        /// <summary>
        /// The values are distinct powers of two. In the order All, Top, Right2, Bottom, Left, None
        /// they match dropdown positions 0 to 5. None is bit 32 rather than zero, so it can be
        /// tested and stored as a Tag like the sides.
        /// </summary>
        [Flags]
        internal enum BorderSides
        {
            None = 32,
            All = 1,
            Left = 16,
            Right2 = 4,
            Top = 2,
            Bottom = 8
        }

        /// <summary>
        /// эти константы задают имена растровых картинок кнопок.
        /// </summary>
        private static class BorderImageNames
		{
            /// <summary>
            /// Resource names of the dropdown images, each passed to GetImage when the list is
            /// populated.
            /// </summary>
            internal const string AllImageName = "BorderAll";
			internal const string TopImageName = "BorderTop";
			internal const string RightImageName = "BorderRight";
			internal const string BottomImageName = "BorderBottom";
			internal const string LeftImageName = "BorderLeft";
			internal const string NoneImageName = "BorderNone";
		}

        /// <summary>
        /// Immutable entry for one registered command: display text, tooltip, image resource name
        /// and four handlers, any of which may be null.
        /// </summary>
        private class SplitButtonInfo
		{
            /// <summary>
            /// SetState is stored as the apply handler and GetState as the state handler; FIO is
            /// returned as the populate handler and EnColumn as the enabled handler.
            /// </summary>
            public SplitButtonInfo(string name, string Hint, string Image, PopulateItemsHandler FIO, GetBorderStateHandler GetState, ApplyBorderHandler SetState, BorderEnabledHandler EnColumn)
			{
                this.name = name;
                this.Hint = Hint;
			    this.Image = Image;
				this.FIO = FIO;
				ApplyStyle = SetState;
				this.GetState = GetState;
				this.EnColumn = EnColumn;
			}

			public string Text { get { return this.name; } }

			private readonly string name;
			private readonly string Hint;
			private readonly string Image;
			private readonly PopulateItemsHandler FIO;
			private readonly BorderEnabledHandler EnColumn;
			private readonly GetBorderStateHandler GetState;
			private readonly ApplyBorderHandler ApplyStyle;

            public string GetTooltip() { return this.Hint; }

            public string GetImageName() { return this.Image; }

            public PopulateItemsHandler GetPopulateHandler() { return FIO; }

            public BorderEnabledHandler GetEnabledHandler() { return EnColumn; }

            public GetBorderStateHandler GetStateHandler() { return GetState; }

            public ApplyBorderHandler GetApplyHandler() { return ApplyStyle; }
		}
	}
}

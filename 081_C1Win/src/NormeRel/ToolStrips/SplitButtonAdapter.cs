/*
 * Static registry that drives split buttons from the editor; it holds an empty entry and one for
 * borders. Each command maps to a SplitButtonInfo whose delegates fill the drop-down, read a state
 * bit mask from the selection, apply a choice and decide whether the button is enabled. Init fills
 * the drop-down and sets the default image, tag and tooltip. Update maps the state mask onto the
 * drop-down items by position and shows the first checked item on the main button. DoAction runs
 * the chosen item, or the main button's remembered item, then calls Update. For borders, both
 * state and actions use inline border style properties on the selection, changed inside one editor
 * transaction.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;
using static C1.Win.NormeRel.Internal.Const;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
	#region Class SplitButtonAdapter
	[ToolboxItem(false)]
	internal static class SplitButtonAdapter
	{
		#region Borders

		/// <summary>
		/// These names serve both as resource keys for the item images and as the default image
		/// name.
		/// </summary>
		private static class BorderNames
		{
			internal const string All = "BorderAll";
			internal const string Top = "BorderTop";
			internal const string Right = "BorderRight";
			internal const string Bottom = "BorderBottom";
			internal const string Left = "BorderLeft";
			internal const string None = "BorderNone";
		}

		/// <summary>
		/// Each value is one bit, and its position also fixes the drop-down index its item must
		/// occupy: All (1) is index 0, Top (2) index 1, and so on up to None (32) at index 5. All
		/// is a bit of its own, not the union of the side bits.
		/// </summary>
		[Flags]
		internal enum Borders
		{
			All = 1,
			Top = 2,
			Right = 4,
			Bottom = 8,
			Left = 16,
			None = 32
		}

		#endregion

		#region SplitButtonInfo

		/// <summary>
		/// Immutable bundle of the display text and delegates for one command; a null delegate
		/// makes the public methods skip that step or fall back to a default.
		/// </summary>
		private class SplitButtonInfo
		{
			private readonly string _text;
			private readonly string _toolTip;
			private readonly string _imageName;
			private readonly InitItems _initItems;
			private readonly GetButtonState _getButtonEnabled;
			private readonly GetState _getState;
			private readonly DoCommand _commandAction;

			public SplitButtonInfo(
				string text, 
				string toolTip, 
				string imageName,
				InitItems initItems,
				GetState getState,
				DoCommand commandAction,
				GetButtonState getButtonEnabled)
			{
				_text = text;
				_toolTip = toolTip;
				_imageName = imageName;
				_initItems = initItems;
				_getButtonEnabled = getButtonEnabled;
				_getState = getState;
				_commandAction = commandAction;
			}

			#region Properties

			public string Text
			{
				get { return _text; }
			}

			public string ToolTip
			{
				get { return _toolTip; }
			}

			public string ImageName
			{
				get { return _imageName; }
			}

			public InitItems InitItems
			{
				get { return _initItems; }
			}

			public GetButtonState GetButtonEnabled
			{
				get { return _getButtonEnabled; }
			}

			public GetState GetState
			{
				get { return _getState; }
			}

			public DoCommand CommandAction
			{
				get { return _commandAction; }
			}

			#endregion
		}

		#endregion

		#region Members

		/// <summary>
		/// Keyed by CommandSplitButton; the indexer returns null for a missing key, and every
		/// caller checks for that.
		/// </summary>
		private static readonly Hashtable s_SplitButtons;
		private static bool s_updating;
		private delegate void InitItems(ToolStripSplitButton comboBox);
		/// <summary>
		/// Returns a mask in the Borders layout, where bit k stands for drop-down item k.
		/// </summary>
		private delegate int GetState(NormeRel editor);
		/// <summary>
		/// commandID is the Tag of the chosen item, and value is the requested on or off state.
		/// </summary>
		private delegate void DoCommand(NormeRel editor, int commandID, bool value);
		private delegate bool GetButtonState(NormeRel editor);

		#endregion

		#region Ctor

		static SplitButtonAdapter()
		{
			s_SplitButtons = new Hashtable();
			s_updating = false;
			// The None entry has no delegates, so Init only clears the drop-down, DoAction does
			// nothing and GetEnabled returns true.
			AddSplitButton(CommandSplitButton.None, "", "", "", null, null, null, null);
			// Border starts with the BorderAll text, tooltip and image, and it is enabled only
			// while the editor is in design mode.
			AddSplitButton(CommandSplitButton.Border,
			               Strings.ToolStrips.Style.BorderAll, Strings.ToolStrips.Style.BorderAllTooltip, BorderNames.All,
			               InitBorders,
			               GetBorders,
			               SetBorders,
			               GetDesignMode);
		}

		#endregion

		#region Private methods

		private static Bitmap GetImage(string imageName)
		{
			// Looks up the image by resource name; a name with no resource yields a null image.
			return (Bitmap)Resources.Resources.ResourceManager.GetObject(imageName);
		}

		private static void AddSplitButton(
			CommandSplitButton command,
			string text,
			string toolTip,
			string imageName,
			InitItems initItems,
			GetState getState,
			DoCommand action,
			GetButtonState getButtonEnabled)
		{
			// Hashtable.Add throws on a duplicate key, so each command can be registered only
			// once.
			s_SplitButtons.Add(command, new SplitButtonInfo(text, toolTip, imageName, initItems, getState, action, getButtonEnabled));
		}

		private static bool GetDesignMode(NormeRel editor)
		{
			return editor.Mode == EditorMode.Design;
		}

		private static void InitBorders(ToolStripSplitButton SplitButton)
		{
			// The order must follow the Borders bit values, because Update pairs the item at index
			// k with bit 2^k; each Tag holds the Borders value that SetBorders receives.
			SplitButton.DropDownItems.Add(Strings.ToolStrips.Style.BorderAll, GetImage(BorderNames.All.ToString())).Tag = Borders.All;
			SplitButton.DropDownItems.Add(Strings.ToolStrips.Style.BorderTop, GetImage(BorderNames.Top.ToString())).Tag = Borders.Top;
			SplitButton.DropDownItems.Add(Strings.ToolStrips.Style.BorderRight, GetImage(BorderNames.Right.ToString())).Tag = Borders.Right;
			SplitButton.DropDownItems.Add(Strings.ToolStrips.Style.BorderBottom, GetImage(BorderNames.Bottom.ToString())).Tag = Borders.Bottom;
			SplitButton.DropDownItems.Add(Strings.ToolStrips.Style.BorderLeft, GetImage(BorderNames.Left.ToString())).Tag = Borders.Left;
			SplitButton.DropDownItems.Add(Strings.ToolStrips.Style.BorderNone, GetImage(BorderNames.None.ToString())).Tag = Borders.None;
		}

		private static int GetBorders(NormeRel editor)
		{
			// The mask starts from None (32), so bit 32 is always set; Update skips that bit, so
			// the None item is never shown checked.
			Borders borders = Borders.None;
			Selection selection = editor.Selection;

			// A side counts as bordered if any of its four properties has a value, and the general
			// properties mark All. For example, a selection with only a top color yields Top plus
			// None, 2 + 32 = 34.
			if (selection.GetStyleValue(HTMLStyleAttributes.Border) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderStyle) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderWidth) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderColor) != String.Empty)
			{
				borders |= Borders.All;
			}


			if (selection.GetStyleValue(HTMLStyleAttributes.BorderTop) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderTopStyle) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderTopWidth) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderTopColor) != String.Empty)
			{
				borders |= Borders.Top;
			}


			if (selection.GetStyleValue(HTMLStyleAttributes.BorderRight) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderRightStyle) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderRightWidth) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderRightColor) != String.Empty)
			{
				borders |= Borders.Right;
			}


			if (selection.GetStyleValue(HTMLStyleAttributes.BorderBottom) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderBottomStyle) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderBottomWidth) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderBottomColor) != String.Empty)
			{
				borders |= Borders.Bottom;
			}


			if (selection.GetStyleValue(HTMLStyleAttributes.BorderLeft) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderLeftStyle) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderLeftWidth) != String.Empty
				|| selection.GetStyleValue(HTMLStyleAttributes.BorderLeftColor) != String.Empty)
			{
				borders |= Borders.Left;
			}
			
			return ((int)borders);
		}

		private static void SetBorders(NormeRel editor, int commandID, bool value)
		{
			Selection selection = editor.Selection;
			// commandID comes from a single item Tag; a combined value matches none of the
			// branches below and changes nothing.
			Borders borders = (Borders)commandID;
			try
			{
				// All removals and additions share one transaction so they commit together; any
				// exception rolls the whole set back and is not rethrown.
				editor.BeginTransaction(StringResources.sTransactionApplyFormatting);
				// All and None clear the general properties and every side, while a single side
				// clears only its own four properties and leaves the other sides in place.
				if (borders == Borders.None || borders == Borders.All)
				{
					selection.RemoveStyle(HTMLStyleAttributes.Border, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderStyle, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderWidth, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderColor, null);
				}
				if (borders == Borders.None
				    || borders == Borders.All
				    || borders == Borders.Top)
				{
					selection.RemoveStyle(HTMLStyleAttributes.BorderTop, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderTopStyle, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderTopWidth, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderTopColor, null);
				}
				if (borders == Borders.None
				    || borders == Borders.All
				    || borders == Borders.Right)
				{
					selection.RemoveStyle(HTMLStyleAttributes.BorderRight, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderRightStyle, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderRightWidth, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderRightColor, null);
				}
				if (borders == Borders.None
				    || borders == Borders.All
				    || borders == Borders.Bottom)
				{
					selection.RemoveStyle(HTMLStyleAttributes.BorderBottom, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderBottomStyle, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderBottomWidth, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderBottomColor, null);
				}
				if (borders == Borders.None
				    || borders == Borders.All
				    || borders == Borders.Left)
				{
					selection.RemoveStyle(HTMLStyleAttributes.BorderLeft, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderLeftStyle, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderLeftWidth, null);
					selection.RemoveStyle(HTMLStyleAttributes.BorderLeftColor, null);
				}

				// Because everything is removed first, a false value simply turns the chosen
				// border off, and a true value then applies solid, 1pt, black. For example,
				// clicking an unchecked Top item passes true, so the top properties are cleared
				// and then set again. None never applies anything, so it only clears.
				if (value)
				{
					if (borders == Borders.All)
					{
						selection.ApplyStyle(HTMLStyleAttributes.BorderStyle, HTMLStyleAttributeValue.StyleSolid);
						selection.ApplyStyle(HTMLStyleAttributes.BorderWidth, HTMLStyleAttributeValue.Width1pt);
						selection.ApplyStyle(HTMLStyleAttributes.BorderColor, HTMLStyleAttributeValue.Black);
					}

					else if (borders == Borders.Top)
					{
						selection.ApplyStyle(HTMLStyleAttributes.BorderTopStyle, HTMLStyleAttributeValue.StyleSolid);
						selection.ApplyStyle(HTMLStyleAttributes.BorderTopWidth, HTMLStyleAttributeValue.Width1pt);
						selection.ApplyStyle(HTMLStyleAttributes.BorderTopColor, HTMLStyleAttributeValue.Black);
					}

					else if (borders == Borders.Right)
					{
						selection.ApplyStyle(HTMLStyleAttributes.BorderRightStyle, HTMLStyleAttributeValue.StyleSolid);
						selection.ApplyStyle(HTMLStyleAttributes.BorderRightWidth, HTMLStyleAttributeValue.Width1pt);
						selection.ApplyStyle(HTMLStyleAttributes.BorderRightColor, HTMLStyleAttributeValue.Black);
					}

					else if (borders == Borders.Bottom)
					{
						selection.ApplyStyle(HTMLStyleAttributes.BorderBottomStyle, HTMLStyleAttributeValue.StyleSolid);
						selection.ApplyStyle(HTMLStyleAttributes.BorderBottomWidth, HTMLStyleAttributeValue.Width1pt);
						selection.ApplyStyle(HTMLStyleAttributes.BorderBottomColor, HTMLStyleAttributeValue.Black);
					}

					else if (borders == Borders.Left)
					{
						selection.ApplyStyle(HTMLStyleAttributes.BorderLeftStyle, HTMLStyleAttributeValue.StyleSolid);
						selection.ApplyStyle(HTMLStyleAttributes.BorderLeftWidth, HTMLStyleAttributeValue.Width1pt);
						selection.ApplyStyle(HTMLStyleAttributes.BorderLeftColor, HTMLStyleAttributeValue.Black);
					}
				}
				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Only the six single values have a tooltip; a combined or unknown value returns an empty
		/// string.
		/// </summary>
		private static string GetToolTipByBorder(Borders border)
		{
			switch (border)
			{
				case Borders.All:
					return Strings.ToolStrips.Style.BorderAllTooltip;
				case Borders.Top:
					return Strings.ToolStrips.Style.BorderTopTooltip;
				case Borders.Right:
					return Strings.ToolStrips.Style.BordersRightTooltip;
				case Borders.Bottom:
					return Strings.ToolStrips.Style.BorderBottomTooltip;
				case Borders.Left:
					return Strings.ToolStrips.Style.BorderLeftTooltip;
				case Borders.None:
					return Strings.ToolStrips.Style.BorderNoneTooltip;
			}
			return "";
		}

		#endregion

		#region Public methods

		internal static void Init(ToolStripSplitButton SplitButton, CommandSplitButton command)
		{
			SplitButtonInfo buttonInfo = (SplitButtonInfo)s_SplitButtons[command];
			// Clearing first keeps repeated calls from adding the items twice; it also runs for
			// unknown commands.
			SplitButton.DropDownItems.Clear();
			if (buttonInfo != null && buttonInfo.InitItems != null)
			{
				buttonInfo.InitItems(SplitButton);
				// 1 equals Borders.All, so clicking the main part before Update has picked an item
				// applies All.
				SplitButton.Tag = 1;
				SplitButton.Image = GetImage(buttonInfo.ImageName);
				SplitButton.ToolTipText = buttonInfo.ToolTip;
			}
		}

		internal static void Update(NormeRel editor, NormeRelToolStripSplitButton splitButton, CommandSplitButton command)
		{
			// With no editor, or with the None command, the button is left as it is.
			if (editor != null && command != CommandSplitButton.None)
			{
				SplitButtonInfo buttonInfo = (SplitButtonInfo)s_SplitButtons[command];
				if (buttonInfo != null && buttonInfo.GetState != null)
				{
					int commandId = buttonInfo.GetState(editor);
					// val walks 1, 2, 4 and so on alongside the item index, and it advances for
					// every item, menu item or not, so item positions must stay aligned with the
					// bits.
					int val = 1;
					bool set = false;
					for (int i = 0; i < splitButton.DropDownItems.Count; ++i)
					{
						ToolStripMenuItem item = splitButton.DropDownItems[i] as ToolStripMenuItem;
						if (item != null)
						{
							// For example, a state of 2 + 16 + 32 = 50 checks Top and Left and
							// skips None. Top, found first, becomes the main button's image, Tag
							// and tooltip, and Left is only checked in the list.
							if ((commandId & val) != 0 && val != (int)Borders.None)
							{
								item.Checked = true;
								if (!set)
								{
									splitButton.Checked = true;
									if (splitButton.Image != item.Image)
									{
										splitButton.Image = item.Image;
									}
									// Storing the item's Tag here makes the main part of the
									// button act on this border on its next click.
									splitButton.Tag = item.Tag;
									splitButton.ToolTipText = GetToolTipByBorder((Borders)item.Tag);
									set = true;
								}
							}
							else
							{
								item.Checked = false;
							}
						}
						val *= 2;
					}
					// With no matching bit the button is shown unchecked but keeps the image, Tag
					// and tooltip it already had.
					if (!set)
					{
						splitButton.Checked = false;
					}
				}
			}
		}

		internal static void DoAction(NormeRel editor, NormeRelToolStripSplitButton button, ToolStripMenuItem item, CommandSplitButton command)
		{
			if (editor == null || s_updating)
			{
				return;
			}
			SplitButtonInfo buttonInfo = (SplitButtonInfo)s_SplitButtons[command];
			if (buttonInfo != null && buttonInfo.CommandAction != null)
			{
				// A null item means the main part was clicked: it acts on the border stored in
				// button.Tag and toggles it against the button's own check state.
				if (item == null)
				{
					buttonInfo.CommandAction(editor, (int)button.Tag, !button.Checked);
				} 
				else
				{
					buttonInfo.CommandAction(editor, (int)item.Tag, !item.Checked);
				}
				// Refreshes the check marks and the main button at once rather than waiting for an
				// editor event.
				Update(editor, button, command);
			}
		}

		internal static bool GetEnabled(NormeRel editor, CommandSplitButton command)
		{
			if (editor == null)
			{
				return false;
			}

			SplitButtonInfo buttonInfo = (SplitButtonInfo)s_SplitButtons[command];
			if (buttonInfo == null)
			{
				return false;
			}
			
			// An entry without an enabled delegate is always enabled once an editor and an entry
			// exist.
			if (buttonInfo.GetButtonEnabled == null)
			{
				return true;
			}

			return buttonInfo.GetButtonEnabled(editor);
		}

		#endregion
	}
	#endregion
}

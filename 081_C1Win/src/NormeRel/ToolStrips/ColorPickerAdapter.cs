/*
 * Keeps a table that maps each color-picker command to its button look (text, tooltip, image name)
 * and to two delegates: one applies a chosen color to the editor, the other decides whether the
 * button is enabled. The static constructor fills the table once. SetButtonLook, GetButtonEnabled
 * and DoColorAction each look up their command there and throw if it was never registered. Each
 * color setter wraps its edits in an editor transaction, committing on success and rolling back on
 * an exception.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Resources;
using C1.Win.Xhtml;
using StringResources = C1.Win.NormeRel.Internal.StringResources;

namespace C1.Win.NormeRel.ToolStrips
{
	internal static class ColorPickerAdapter
	{
		private delegate void DoColorCommand(NormeRel editor, Color value);
		private delegate bool GetButtonState(NormeRel editor);

		/// <summary>
		/// Keyed by CommandColorPicker. The Hashtable indexer returns null for a missing key, which
		/// every lookup below checks.
		/// </summary>
		private static Hashtable s_buttons;

		/// <summary>
		/// Registers each supported command. None gets empty strings and null delegates, so a None
		/// button has no image, counts as enabled and does nothing when used.
		/// </summary>
		static ColorPickerAdapter()
		{
			// --- initialize buttons
			s_buttons = new Hashtable();

			// --- insert methods
			AddColorPicker(CommandColorPicker.None,
				"",
				"",
				"",
				null,
				null
				);
			AddColorPicker(CommandColorPicker.ForeColor,
				"",
				Strings.ToolStrips.Style.ForeColorTooltip,
				"ToolStrip_ForeColor",
				SetForeColor,
				GetDesignMode
				);

			AddColorPicker(CommandColorPicker.BackColor,
				"",
				Strings.ToolStrips.Style.BackColorTooltip,
				"ToolStrip_BackColor",
				SetBackColor,
				GetDesignMode
				);

			AddColorPicker(CommandColorPicker.ParagraphBackColor,
				"",
				Strings.ToolStrips.Style.ParagraphBackColorTooltip,
				"ToolStrip_FillColor",
				SetParagraphBackColor,
				GetDesignMode
				);
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException on a duplicate key, so each command can be
		/// registered only once.
		/// </summary>
		private static void AddColorPicker(CommandColorPicker command, string text, string tooltip, string imageName, DoColorCommand commandAction, GetButtonState getButtonEnabled)
		{
			s_buttons.Add(
				command,
				new ButtonInfo(text, tooltip, imageName, commandAction, getButtonEnabled)
				);
		}

		private class ButtonInfo
		{
			private readonly string _text;
			private readonly string _toolTip;
			private readonly string _imageName;
			private readonly GetButtonState _getButtonEnabled;
			private readonly DoColorCommand _commandAction;

			public ButtonInfo(string text, string toolTip, string imageName, DoColorCommand commandAction, GetButtonState getButtonEnabled)
			{
				_text = text;
				_toolTip = toolTip;
				_imageName = imageName;
				_getButtonEnabled = getButtonEnabled;
				_commandAction = commandAction;
			}

			public string Text
			{
				get
				{
					return _text;
				}
			}

			public string ToolTip
			{
				get
				{
					return _toolTip;
				}
			}

			public string ImageName
			{
				get
				{
					return _imageName;
				}
			}

			public GetButtonState GetButtonEnabled
			{
				get
				{
					return _getButtonEnabled;
				}
			}

			public DoColorCommand CommandAction
			{
				get
				{
					return _commandAction;
				}
			}
		}

		#region Methods
		/// <summary>
		/// All three color pickers use this check, so they are enabled only while the editor is in
		/// Design mode.
		/// </summary>
		private static bool GetDesignMode(NormeRel editor)
		{
			return editor.Mode == EditorMode.Design;
		}

		private static void SetForeColor(NormeRel editor, Color value)
		{
			editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
			try
			{
				// The existing text color is cleared both as a style and as a formatting key
				// before any new color is set. With Color.Empty the method stops after clearing,
				// which makes Empty act as a reset.
				editor.Selection.RemoveStyle("color", null);
				Dictionary<string, string> keys = new Dictionary<string, string>();
				keys.Add("color", null);
				((C1TextRange)editor.Selection).RemoveFormatting(keys, null);

				if (value != Color.Empty)
				{
					// ToHtml yields a name for named colors and hex otherwise, e.g. Color.Red
					// gives "Red" and Color.FromArgb(255, 0, 0) gives "#FF0000".
					string html = ColorTranslator.ToHtml(value);
					editor.Selection.ApplyStyle("color", html, C1StyleType.Character);
				}

				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
				throw;
			}
		}

		private static void SetBackColor(NormeRel editor, Color value)
		{
			editor.BeginTransaction(Strings.Transactions.ApplyFormatting);
			try
			{
				// Unlike the text color, the old background is removed only for Color.Empty.
				// Otherwise ApplyStyle writes over it.
				if (value == Color.Empty)
					editor.Selection.RemoveStyle("background-color", null);
				else
				{
					string html = ColorTranslator.ToHtml(value);
					editor.Selection.ApplyStyle("background-color", html, C1StyleType.Character);
				}

				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
				throw;
			}
		}

		private static void SetParagraphBackColor(NormeRel editor, Color value)
		{
			string html = ColorTranslator.ToHtml(value);
			editor.BeginTransaction(StringResources.sTransactionApplyStyle);
			try
			{
				// Caption children of the tables in the selection are collected before the
				// paragraph style is applied, so each caption can then get the same background.
				List<XmlNode> captions = XmlNodeHelper.GetChildrenWithNames(editor.Selection.GetTags(C1StyleType.Table, true), new List<string>(new string[] { "caption" }));

				editor.Selection.ApplyStyle("background-color", html, C1StyleType.Paragraph);

				foreach (XmlNode node in captions)
				{
					XmlElement element = node as XmlElement;
					string newStyle = "background-color:" + html;

					string oldStyle = element.GetAttribute("style");
					// Merging through InlineStyleSupport sets only background-color and keeps the
					// caption's other inline properties, e.g. an existing color entry survives.
					InlineStyleSupport oldStyleSupport = new InlineStyleSupport(oldStyle);
					InlineStyleSupport newStyleSupport = new InlineStyleSupport(newStyle);

					foreach (string cssName in newStyleSupport.Attributes)
					{
						oldStyleSupport.SetAttribute(cssName, newStyleSupport.GetAttribute(cssName));
					}

					newStyle = oldStyleSupport.ToString();

					// The attribute is rewritten only when the merged style text differs from the
					// old one.
					if (oldStyle != newStyle)
						element.SetAttribute("style", newStyle);
				}

				editor.CommitTransaction();
			}
			catch
			{
				// The exception is not rethrown here, so a failed paragraph color leaves no error
				// for the caller.
				editor.RollbackTransaction();
			}
		}

		#endregion

		#region Internal interface
		internal static void SetButtonLook(C1ToolStripColorPicker button, CommandColorPicker command)
		{
			// An unregistered command fails here with NotImplementedException, while the other
			// lookups throw NotSupportedException.
			ButtonInfo info = (ButtonInfo)s_buttons[command];
			if (info == null)
				throw new NotImplementedException(command.ToString());

			// Only entries with an image name get an image and a starting swatch color; None ends
			// up with no image.
			if (info.ImageName != "")
			{
				button.ImageScaling = ToolStripItemImageScaling.None;
				button.ImageAlign = ContentAlignment.MiddleCenter;
				button.Image = GetImage(info.ImageName);
				button.InitColor(GetColor(command));
			}
			else
			{
				button.Image = null;
			}

			button.Text = info.Text;
			button.ToolTipText = info.ToolTip;
		}

		/// <summary>
		/// A null editor disables the button, and a null enable delegate (as for None) means always
		/// enabled.
		/// </summary>
		internal static bool GetButtonEnabled(NormeRel editor, CommandColorPicker command)
		{
			if (editor == null)
				return false;

			ButtonInfo info = (ButtonInfo)s_buttons[command];
			if (info == null)
				throw new NotSupportedException("This command is not supported");

			if (info.GetButtonEnabled == null)
				return true;

			return info.GetButtonEnabled(editor);
		}

		internal static void DoColorAction(NormeRel editor, Color value, CommandColorPicker command)
		{
			if (editor == null)
				return;

			ButtonInfo info = (ButtonInfo)s_buttons[command];
			if (info == null)
				throw new NotSupportedException("This command is not supported");

			// A null action, as registered for None, makes the call a no-op.
			if (info.CommandAction == null)
				return;

			info.CommandAction(editor, value);
		}

		private static Bitmap GetImage(string imageName)
		{
			// The looked-up resource is cast to Bitmap for the button image.
			return (Bitmap)Resources.Resources.ResourceManager.GetObject(imageName);
		}

		private static Color GetColor(CommandColorPicker command)
		{
			// Starting swatch colors: red for text, and yellow for both background pickers.
			switch (command)
			{
				case CommandColorPicker.ForeColor:
					return Color.Red;
				case CommandColorPicker.BackColor:
				case CommandColorPicker.ParagraphBackColor:
					return Color.Yellow;
				default:
					return Color.Empty;
			}
		}
		#endregion
	}
}

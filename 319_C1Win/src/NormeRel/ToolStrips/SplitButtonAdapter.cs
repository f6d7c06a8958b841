/*
 * Drives the border split button of a NormeRel toolbar from a static table that maps each
 * CommandSplitButton to its text, tooltip, image name and delegates. NormeRelToolStripSplitButton
 * calls Init when its command changes, Update and GetEnabled when the editor's selection, document
 * or mode changes, and DoAction on a click. Update reads the selection's border styles as a
 * Borders bitmask and checks the matching drop-down items. DoAction rewrites the border styles
 * inside an editor transaction and then calls Update, so the button shows the new state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.Const;
using C1.Win.NormeRel.Resources;

namespace C1.Win.NormeRel.ToolStrips
{
	[ToolboxItem(false)]
	internal static class SplitButtonAdapter
	{
		/// <summary>
		/// Keyed by the boxed CommandSplitButton value; looking up a command that was never added
		/// gives null, and each external method checks for that before using the entry.
		/// </summary>
		private static Hashtable splitButtons = new Hashtable();

		/// <summary>
		/// The bit order matters: InitItems_Style adds the drop-down items in this same order, so
		/// item index i stands for the flag 2^i, which is what the doubling loop in Update relies
		/// on.
		/// </summary>
		[Flags]
		internal enum Borders
		{
			All		= 0x1,
			Top		= 0x2,		
			Right	= 0x4,
			Bottom	= 0x8,
			Left	= 0x10,
			/// <summary>
			/// None is a bit of its own (0x20), not zero, so it can sit in a state together with
			/// other flags.
			/// </summary>
			None	= 0x20
		}	

		/// <summary>
		/// Resource names of the item images, looked up through LoadImage.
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
		
		private delegate void InitItems( ToolStripSplitButton comboBox );
		/// <summary>
		/// Returns the current state as an int bitmask of Borders flags.
		/// </summary>
		private delegate int GetState(NormeRel editor);
		/// <summary>
		/// commandID is a Borders value cast to int; value true removes and then applies the
		/// border, false only removes it.
		/// </summary>
		private delegate void DoCommand(NormeRel editor, int commandID, bool value);
		private delegate bool GetButtonState(NormeRel editor);


		#region Initialization of splitButtons in the static constructor
		/// <summary>
		/// Bundles what one command needs; any delegate may be null, as in the None entry.
		/// </summary>
		private class SplitButtonInfo
		{			
			private readonly string text;
			private readonly string toolTip;
			// name of the pattern image
			private readonly string imageName;
			private readonly InitItems initItems;
			private readonly GetButtonState getButtonEnabled;
			private readonly GetState getState;
			private readonly DoCommand commandAction;


			public SplitButtonInfo( string text, 
				string toolTip, 
				string imageName, 
				InitItems initItems, 
				GetState getState, 
				DoCommand commandAction,
				GetButtonState getButtonEnabled
				)
			{
				this.text = text;
				this.toolTip = toolTip;
				this.imageName = imageName;
				this.initItems = initItems;
				this.getButtonEnabled = getButtonEnabled;
				this.getState = getState;
				this.commandAction = commandAction;				
			}

			public string Text
			{
				get
				{
					return this.text;
				}
			}

			public string ToolTip
			{
				get
				{
					return this.toolTip;
				}
			}

			public string ImageName
			{
				get
				{
					return this.imageName;
				}
			}

			public InitItems InitItems
			{
				get 
				{ 
					return this.initItems; 
				}
			}


			public GetButtonState GetButtonEnabled
			{
				get 
				{
					return this.getButtonEnabled; 
				}
			}

			public GetState GetState
			{
				get 
				{ 
					return this.getState; 
				}
			}

			public DoCommand CommandAction
			{
				get 
				{ 
					return this.commandAction; 
				}
			}
		}

		/// <summary>
		/// Hashtable.Add throws if the same command is added twice, so each command may be
		/// registered only once.
		/// </summary>
		static private void Add( CommandSplitButton commandID, string text, string toolTip, string imageName, InitItems initItems, GetState getState, DoCommand commandAction, GetButtonState getButtonEnabled )
		{
			splitButtons.Add( commandID, new SplitButtonInfo( text, toolTip, imageName, initItems, getState, commandAction, getButtonEnabled ) );
		}

		static SplitButtonAdapter()
		{
			// With every delegate null, Init only clears the items, Update and DoAction do
			// nothing, and GetEnabled returns true.
			Add( CommandSplitButton.None, "", "", "", null, null, null, null );
			// The Border entry is enabled only while the editor is in Design mode, through
			// enableStyleCaseCommands.
			Add( CommandSplitButton.Border, Strings.ToolStrips.Style.BorderAll,
				Strings.ToolStrips.Style.BorderAllTooltip,
				"BorderAll", new InitItems( InitItems_Style ), 
				new GetState( GetFormatState_Borders ),
				new DoCommand( formatStripCommands_Borders ),
				new GetButtonState( enableStyleCaseCommands ) );


		}
		#endregion

		#region External interface
		/// <summary>
		/// Clears the drop-down first, so calling it again for a new command does not pile up
		/// items; only commands with an InitItems delegate get items, an image and a tooltip.
		/// </summary>
		internal static void Init( ToolStripSplitButton SplitButton, CommandSplitButton command )
		{
			SplitButtonInfo splitButtonInfo = (SplitButtonInfo)splitButtons[ command ];

			SplitButton.DropDownItems.Clear();

			if( splitButtonInfo != null && splitButtonInfo.InitItems != null )
			{
				//set items or command launcher
				splitButtonInfo.InitItems( SplitButton );

				// 1 has the value of Borders.All, so a click on the button face before the first
				// Update acts on all borders.
				SplitButton.Tag = 1;
				SplitButton.Image = LoadImage( splitButtonInfo.ImageName );
				SplitButton.ToolTipText = splitButtonInfo.ToolTip;
			}
		}

		/// <summary>
		/// Does nothing without an editor, for None, or when the command has no GetState delegate.
		/// </summary>
		internal static void Update( NormeRel editor, NormeRelToolStripSplitButton splitButton, CommandSplitButton command )
		{
		    if (editor == null) return;
		    if (command == CommandSplitButton.None) return;
		    SplitButtonInfo splitButtonInfo = (SplitButtonInfo) splitButtons[command];
		    if ((splitButtonInfo == null) || (splitButtonInfo.GetState == null)) return;
		    
		    // Example: if the selection has only a top border width set, state is None|Top = 0x22;
		    // index 0 (value 1) is unchecked, index 1 (value 2) is checked and gives the button
		    // its image, and index 5 (value 0x20) stays unchecked because it equals None.
		    int state = splitButtonInfo.GetState(editor);

		    // Doubles with each item index, so it walks 0x1, 0x2, 0x4 and so on, in step with the
		    // Borders flags.
		    int value = 0x01;

		    bool imageSet = false;

		    // Switching items and marking them as checked
		    for (int i = 0; i < splitButton.DropDownItems.Count; i++)
		    {
		        ToolStripMenuItem item = splitButton.DropDownItems[i] as ToolStripMenuItem;
		        if (item != null)
		        {
		            // The None item is never shown checked, because GetFormatState_Borders always
		            // sets its bit.
		            if (((state & value) != 0) && (value != (int) Borders.None))
		            {
		                item.Checked = true;

		                // Only the first checked item sets the button's image, Tag and tooltip;
		                // later matches are only marked as checked.
		                if (!imageSet)
		                {
		                    splitButton.Checked = true;
		                    if (splitButton.Image != item.Image)
		                    {
		                        splitButton.Image = item.Image;
		                    }
		                    splitButton.Tag = item.Tag;

		                    // item.Tag holds the Borders value that InitItems_Style stored on the
		                    // item.
		                    splitButton.ToolTipText = GetTootip((Borders) item.Tag);

		                    imageSet = true;
		                }
		            }
		            else
		            {
		                item.Checked = false;
		            }
		        }

		        value *= 2;
		    }

		    // With no border found, the button loses its checked look but keeps its last image and
		    // Tag.
		    if (!imageSet)
		    {
		        splitButton.Checked = false;
		    }
		}

		private static bool mThreadMutex = false;

		/// <summary>
		/// Nothing happens without an editor or an entry that has a CommandAction.
		/// </summary>
		internal static void DoAction( NormeRel editor, NormeRelToolStripSplitButton button, ToolStripMenuItem item, CommandSplitButton command )
		{
			if( editor == null)
				return;

			if (mThreadMutex)
				return;
			SplitButtonInfo splitButtonInfo = (SplitButtonInfo)splitButtons[ command ];
			if( splitButtonInfo != null && splitButtonInfo.CommandAction != null)
			{
				// A click on the button face toggles the border that the button currently shows,
				// and a menu click toggles that item's border. Example: clicking an unchecked Top
				// item calls the action with 2 and true.
				if( item == null )
					splitButtonInfo.CommandAction( editor, (int)button.Tag, !button.Checked );
				else
					splitButtonInfo.CommandAction( editor, (int)item.Tag, !item.Checked ); 

				// update button state
				Update( editor, button, command );
			}
		}

		/// <summary>
		/// Gives false without an editor or for an unregistered command, and true when the entry
		/// has no enabling delegate.
		/// </summary>
		internal static bool GetEnabled( NormeRel editor, CommandSplitButton command )
		{
			if( editor == null)
				return false;
			SplitButtonInfo splitButtonInfo = (SplitButtonInfo)splitButtons[ command ];
			if( splitButtonInfo == null ) return false;
			
			if(splitButtonInfo.GetButtonEnabled == null)
				return true;
			return splitButtonInfo.GetButtonEnabled(editor);
		}
		#endregion

		/// <summary>
		/// Takes the image by name from the library's resource manager and casts it to Bitmap.
		/// </summary>
		static Bitmap LoadImage( string imageName )
		{
			return (Bitmap)Resources.Resources.ResourceManager.GetObject( imageName );
		}

		static bool enableStyleCaseCommands( NormeRel editor )
		{
			return editor.Mode == EditorMode.Design;
		}

		/// <summary>
		/// Each item's Tag holds its Borders value; the order here must match the bit order of
		/// Borders for Update to check the right item.
		/// </summary>
		static void InitItems_Style( ToolStripSplitButton comboBox )
		{
			comboBox.DropDownItems.Add( Strings.ToolStrips.Style.BorderAll, LoadImage(BorderNames.All.ToString()) ).Tag = Borders.All;
			
			comboBox.DropDownItems.Add( Strings.ToolStrips.Style.BorderTop, LoadImage(BorderNames.Top.ToString()) ).Tag = Borders.Top;
			comboBox.DropDownItems.Add( Strings.ToolStrips.Style.BorderRight, LoadImage(BorderNames.Right.ToString()) ).Tag = Borders.Right;
			comboBox.DropDownItems.Add( Strings.ToolStrips.Style.BorderBottom, LoadImage(BorderNames.Bottom.ToString()) ).Tag = Borders.Bottom;
			comboBox.DropDownItems.Add( Strings.ToolStrips.Style.BorderLeft, LoadImage(BorderNames.Left.ToString()) ).Tag = Borders.Left;
			comboBox.DropDownItems.Add( Strings.ToolStrips.Style.BorderNone, LoadImage(BorderNames.None.ToString()) ).Tag = Borders.None;						
		}
		/// <summary>
		/// Starts from None, so the result always carries the 0x20 bit; each side's flag is added
		/// when its shorthand or any of its style, width or color values is non-empty.
		/// </summary>
		static int GetFormatState_Borders( NormeRel editor )
		{
			Borders state = Borders.None;

			Selection selection = editor.Selection;

			// Example: a selection with only border-color set yields None|All = 0x21.
			if (selection.GetStyleValue( HTMLStyleAttributes.Border ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderStyle ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderWidth ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderColor ) != "")
				state |= Borders.All;

			if (selection.GetStyleValue( HTMLStyleAttributes.BorderTop ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderTopStyle ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderTopWidth ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderTopColor ) != "")
				state |= Borders.Top;

			if (selection.GetStyleValue( HTMLStyleAttributes.BorderRight ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderRightStyle ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderRightWidth ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderRightColor ) != "")
				state |= Borders.Right;

			if (selection.GetStyleValue( HTMLStyleAttributes.BorderBottom ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderBottomStyle ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderBottomWidth ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderBottomColor ) != "")
				state |= Borders.Bottom;

			if (selection.GetStyleValue( HTMLStyleAttributes.BorderLeft ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderLeftStyle ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderLeftWidth ) != "" ||
				selection.GetStyleValue( HTMLStyleAttributes.BorderLeftColor ) != "")
				state |= Borders.Left;

			return (int)state;
		}
		/// <summary>
		/// Clears the chosen border's style values, then, if value is true, sets it to a solid,
		/// 1pt, black line.
		/// </summary>
		static void formatStripCommands_Borders( NormeRel editor, int pCommand, bool value )
		{
			Selection selection = editor.Selection;
			Borders border = (Borders)pCommand;

			try
			{
				// Wrapping the steps in one transaction lets the whole change be committed or
				// rolled back as one step.
				editor.BeginTransaction( StringResources.sTransactionApplyFormatting );
				// All and None also clear every side, so no border from an earlier side setting
				// remains; a single side clears only its own values.
				if ( border == Borders.None || border == Borders.All )
				{
					selection.RemoveStyle( HTMLStyleAttributes.Border, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderStyle, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderWidth, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderColor, null );				
				}
				if ( border == Borders.None || border == Borders.All || border == Borders.Top )
				{
					selection.RemoveStyle( HTMLStyleAttributes.BorderTop, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderTopStyle, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderTopWidth, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderTopColor, null );				
				}
				if ( border == Borders.None || border == Borders.All || border == Borders.Right )
				{
					selection.RemoveStyle( HTMLStyleAttributes.BorderRight, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderRightStyle, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderRightWidth, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderRightColor, null );				
				}
				if ( border == Borders.None || border == Borders.All || border == Borders.Bottom )
				{
					selection.RemoveStyle( HTMLStyleAttributes.BorderBottom, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderBottomStyle, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderBottomWidth, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderBottomColor, null );				
				}
				if ( border == Borders.None || border == Borders.All || border == Borders.Left )
				{
					selection.RemoveStyle( HTMLStyleAttributes.BorderLeft, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderLeftStyle, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderLeftWidth, null );
					selection.RemoveStyle( HTMLStyleAttributes.BorderLeftColor, null );				
				}
				// None has no branch here, so choosing None only removes borders.
				if (value)
				{
					if ( border == Borders.All )
					{
						selection.ApplyStyle( HTMLStyleAttributes.BorderStyle, HTMLStyleAttributeValue.StyleSolid );
						selection.ApplyStyle( HTMLStyleAttributes.BorderWidth, HTMLStyleAttributeValue.Width1pt );
						selection.ApplyStyle( HTMLStyleAttributes.BorderColor, HTMLStyleAttributeValue.Black );
					}
					else if ( border == Borders.Top )
					{
						selection.ApplyStyle( HTMLStyleAttributes.BorderTopStyle, HTMLStyleAttributeValue.StyleSolid );
						selection.ApplyStyle( HTMLStyleAttributes.BorderTopWidth, HTMLStyleAttributeValue.Width1pt );
						selection.ApplyStyle( HTMLStyleAttributes.BorderTopColor, HTMLStyleAttributeValue.Black );
					}
					else if ( border == Borders.Right )
					{
						selection.ApplyStyle( HTMLStyleAttributes.BorderRightStyle, HTMLStyleAttributeValue.StyleSolid );
						selection.ApplyStyle( HTMLStyleAttributes.BorderRightWidth, HTMLStyleAttributeValue.Width1pt );
						selection.ApplyStyle( HTMLStyleAttributes.BorderRightColor, HTMLStyleAttributeValue.Black );
					}
					else if ( border == Borders.Bottom )
					{
						selection.ApplyStyle( HTMLStyleAttributes.BorderBottomStyle, HTMLStyleAttributeValue.StyleSolid );
						selection.ApplyStyle( HTMLStyleAttributes.BorderBottomWidth, HTMLStyleAttributeValue.Width1pt );
						selection.ApplyStyle( HTMLStyleAttributes.BorderBottomColor, HTMLStyleAttributeValue.Black );
					}
					else if ( border == Borders.Left )
					{
						selection.ApplyStyle( HTMLStyleAttributes.BorderLeftStyle, HTMLStyleAttributeValue.StyleSolid );
						selection.ApplyStyle( HTMLStyleAttributes.BorderLeftWidth, HTMLStyleAttributeValue.Width1pt );
						selection.ApplyStyle( HTMLStyleAttributes.BorderLeftColor, HTMLStyleAttributeValue.Black );
					}
				}
				editor.CommitTransaction();
			}
			catch
			{
				// Any exception rolls back the partial change and is not passed on to the caller.
				editor.RollbackTransaction();
			}			
		}
		/// <summary>
		/// Gives the tooltip for a single Borders value; a combined value falls to the default
		/// empty string.
		/// </summary>
		static string GetTootip( Borders border )
		{
			switch( border )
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
				default:
					return "";
			}
		}
	}
}

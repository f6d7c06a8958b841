/*
 * Supplies the designer smart-tag panel for the rich text box, with a General group of property
 * editors and a Behaviour group whose commands depend on whether the ribbon assembly is already
 * referenced in the designer context. If it is referenced, the group offers commands that create a
 * ribbon or tool strip in the control's parent and bind it to the control by name. If it is not,
 * the group offers a command that adds the ribbon assembly reference from an install folder chosen
 * by this assembly's version. Group and property tokens are fixed offsets from the base provider's
 * tokens and are computed once in static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows.Input;
using System.Windows;
using System.IO;

namespace C1.WPF.RichTextBox.DesignTools
{
	/// <summary>
	/// ActionProvider to provide smart tag panel to change Apperance, Behaviour and Layout of control.
	/// </summary>
	public class RichTextBoxSuggestedActionProvider : SuggestedActionProvider
	{
		#region Properties

		/// <summary>
		/// Title shown at the top of the smart-tag panel.
		/// </summary>
		public override string Header
		{
			get { return "Common"; }
		}

		/// <summary>
		/// Group tokens take offsets 1 and 2 from the framework's group base value, which keeps the
		/// two groups distinct from each other.
		/// </summary>
		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
		internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);		
		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);

		/// <summary>
		/// Property tokens take offsets 1 and 7 to 10 from the framework's content base value, so
		/// each of the five properties gets its own token.
		/// </summary>
		private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
		internal static ActionToken Token_Property_ViewMode= new ActionToken(TokenPropertyContent+1);
		// common
		internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 7);
		internal static ActionToken Token_Property_Padding= new ActionToken(TokenPropertyContent + 8);
		internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 9);
		internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent +10);
		#endregion Properties

		#region Methods
		public override void Initialize()
		{
			ShowNameProperty = true;
			base.Initialize();
							   
			AddGroup(new ActionGroup(Token_Group_General,
				new PropertyAction(Token_Property_ViewMode, "ViewMode"),
				new PropertyAction(Token_Property_Margin, "Margin"),
				new PropertyAction(Token_Property_Padding, "Padding"),
				new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
				new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")));

			// Created once and reused in whichever Behaviour group is built below.
			LinkAction viewAllPropertiesCommandLink = new LinkAction("View All Properties", () =>
			{
				// Simulates pressing F4, which in Visual Studio opens the Properties window.
				C1.WPF.Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
			});

			// The reference check runs once per Initialize call, and it decides which commands the
			// Behaviour group holds.
			if (ContainsAssembly(ModelItem, "C1.WPF.RichTextBox.Ribbon"))
			{
				AddGroup(new ActionGroup(Token_Group_Behaviour,
					new CommandAction("Add RichTextBox Ribbon", new AddRichTextBoxRibbonCommand(), ModelItem),
					new CommandAction("Add RichTextBox ToolStrip", new AddRichTextBoxToolStripCommand(), ModelItem),					
					viewAllPropertiesCommandLink));
			}
			else
			{
				AddGroup(new ActionGroup(Token_Group_Behaviour,
					new CommandAction("Add RichTextBoxRibbon Assembly", new AddRichTextBoxRibbonDllCommand(), ModelItem),
					viewAllPropertiesCommandLink));
			}
		}

		/// <summary>
		/// Returns true when any referenced assembly's name equals the given name exactly, using
		/// C#'s ordinal, case-sensitive string comparison.
		/// </summary>
		private bool ContainsAssembly(ModelItem modelItem, string assemblyName)
		{
			var references = ModelItem.Context.Items.GetValue<AssemblyReferences>();

			return references.ReferencedAssemblies.Any(r => r.Name == assemblyName);
		}

		#endregion Methods

		#region RelayCommand

		/// <summary>
		/// These commands are always enabled; CanExecuteChanged is declared to satisfy ICommand but
		/// is not raised in this file.
		/// </summary>
		internal class AddRichTextBoxRibbonDllCommand : ICommand
		{
			public event EventHandler CanExecuteChanged;

			public bool CanExecute(object parameter)
			{
				return true;
			}

			public void Execute(object parameter)
			{
				// Execute does nothing unless the parameter is a ModelItem; the CommandActions
				// above pass the provider's ModelItem.
				var item = parameter as ModelItem;
				if (item != null)
				{
					var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
					var assemblyFolder = @"C:\Program Files (x86)\VelteNor\WPF Edition\bin\v5\c1.wpf.richtextbox.ribbon\" + version+@"\lib\net5.0";
                    if (version.StartsWith("6."))
                    {
						assemblyFolder = @"C:\Program Files (x86)\VelteNor\WPF Edition\bin\v6\c1.wpf.richtextbox.ribbon\" + version + @"\lib\net6.0";
					}
					var ribbonAssemblyPath = Path.Combine(assemblyFolder, "C1.WPF.RichTextBox.Ribbon.dll");

                    // If the DLL is absent, shows an error box and returns without touching the
                    // model.
                    if (!File.Exists(ribbonAssemblyPath))
                    {
						MessageBox.Show("The RichTextBoxRibbon assembly is not found. Please add it and try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}

					// The context change happens inside an edit scope, and Complete commits it
					// before the using block disposes the scope.
					using (ModelEditingScope editScope = item.BeginEdit())
					{
						var assemblyReferences = new AssemblyReferences(new List<AssemblyIdentifier>
						{
							new AssemblyIdentifier("C1.WPF.RichTextBox.Ribbon",ribbonAssemblyPath)
						});

						// Stores a new AssemblyReferences item that lists only the ribbon assembly
						// in the designer context.
						item.Context.Items.SetValue(assemblyReferences);
						editScope.Complete();
					}
				}
			}
		}

		internal class AddRichTextBoxToolStripCommand : ICommand
		{
			public event EventHandler CanExecuteChanged;

			public bool CanExecute(object parameter)
			{
				return true;
			}

			public void Execute(object parameter)
			{
				var item = parameter as ModelItem;
				if (item != null)
				{
					// Creates the tool strip in the parent's context and sets its RichTextBox
					// property to a binding built from the control's name; for example, a control
					// named rtb yields {Binding ElementName=rtb}. The parent must expose a content
					// collection for the add to succeed.
					ModelItem newInstance = ModelFactory.CreateItem(item.Parent.Context, new TypeIdentifier("C1.WPF.RichTextBox.Ribbon.C1RichTextBoxToolStrip"));
					newInstance.Properties["RichTextBox"].SetValue("{Binding ElementName=" + item.Properties["Name"].ComputedValue + "}");
					item.Parent.Content.Collection.Add(newInstance);
				}
			}
		}

		internal class AddRichTextBoxRibbonCommand : ICommand
		{
			public event EventHandler CanExecuteChanged;

			public bool CanExecute(object parameter)
			{
				return true;
			}

			public void Execute(object parameter)
			{
				var item = parameter as ModelItem;
				if (item != null)
				{
					// Same steps as the tool strip command, but this one creates the ribbon type.
					ModelItem newInstance = ModelFactory.CreateItem(item.Parent.Context, new TypeIdentifier("C1.WPF.RichTextBox.Ribbon.C1RichTextBoxRibbon"));
					newInstance.Properties["RichTextBox"].SetValue("{Binding ElementName=" + item.Properties["Name"].ComputedValue + "}");
					item.Parent.Content.Collection.Add(newInstance);
				}
			}
		}


        #endregion RelayCommand
    }
}

/*
 * Fills the designer's suggested-actions panel for the rich text box with a General group showing
 * ViewMode and a second group whose commands depend on whether the ribbon assembly is referenced.
 * If it is, the commands add a ribbon or a tool strip to the control's parent and bind it to the
 * control by element name. If it is not, one command adds a reference to the ribbon assembly from
 * a fixed install path. Each command takes the control's ModelItem as its parameter and does
 * nothing for any other parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace C1.WPF.RichTextBox.DesignTools
{
	public class RichTextBoxSuggestedActionProvider : SuggestedActionProvider
	{
		/// <summary>
		/// Custom tokens are the library's base token values plus a small offset, so the two groups
		/// and the property each get a distinct token.
		/// </summary>
		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
		internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);

		private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
		internal static ActionToken Token_Property_ViewMode = new ActionToken(TokenPropertyContent + 1);

		public override string Header => "General";


		public override void Initialize()
		{
			ShowNameProperty = true;
			base.Initialize();

			AddGroup(new ActionGroup(Token_Group_General,
				new PropertyAction(Token_Property_ViewMode, "ViewMode")
			));

			// This is checked only once, here, so the groups reflect the references as they stood
			// when Initialize ran.
			if (ContainsAssembly(this.ModelItem, "C1.WPF.RichTextBox.Ribbon"))
            {
				AddGroup(new ActionGroup(Token_Group_Behaviour,
				new CommandAction("Add RichTextBox Ribbon", new AddRichTextBoxRibbonCommand(), this.ModelItem),
				new CommandAction("Add RichTextBox ToolStrip", new AddRichTextBoxToolStripCommand(), this.ModelItem)
							));
			}
			else
			{
				AddGroup(new ActionGroup(Token_Group_Behaviour,
					new CommandAction("Add RichTextBoxRibbon Assembly", new AddRichTextBoxRibbonDllCommand(), this.ModelItem)
					));
			}
			
		}

		private bool ContainsAssembly(ModelItem modelItem, string assemblyName)
		{
			// The name comparison is exact and case-sensitive, so a reference spelled with
			// different case counts as absent.
			return ModelItem.Context.Items.GetValue<AssemblyReferences>().ReferencedAssemblies.Any((AssemblyIdentifier r) => r.Name == assemblyName);
		}

		internal class AddRichTextBoxRibbonDllCommand : ICommand
		{
			public event EventHandler CanExecuteChanged;

			public bool CanExecute(object parameter)
			{
				return true;
			}

			public void Execute(object parameter)
			{
				ModelItem modelItem;
				if ((modelItem = parameter as ModelItem) != null)
				{
					string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
					string path = System.IO.Path.Combine(@"C:\Program Files (x86)\VelteNor\WPF Edition\bin\v5\c1.wpf.richtextbox.ribbon\" + version + "\\lib\\net5.0", "C1.WPF.RichTextBox.Ribbon.dll");
					
					if (!System.IO.File.Exists(path))
					{
						MessageBox.Show("The RichTextBoxRibbon assembly is not found. Please add it and try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
						return;
					}

					// The change goes through an editing scope so that Complete commits it as one
					// designer edit; leaving the scope without Complete discards it.
					using (ModelEditingScope modelEditingScope = modelItem.BeginEdit())
					{
						AssemblyReferences assemblyReferences = new AssemblyReferences(new List<AssemblyIdentifier>
						{
							new AssemblyIdentifier("C1.WPF.RichTextBox.Ribbon" ,path)
						});

						// The stored AssemblyReferences holds only the ribbon entry.
						modelItem.Context.Items.SetValue(assemblyReferences);

						modelEditingScope.Complete();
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
				ModelItem modelItem = parameter as ModelItem;
				if (modelItem != null)
				{
					ModelItem item = ModelFactory.CreateItem(modelItem.Parent.Context, new TypeIdentifier("C1.WPF.RichTextBox.Ribbon.C1RichTextBoxToolStrip"));
					// If the control's Name is unset, ComputedValue is null and the markup becomes
					// a binding with an empty ElementName.
					item.Properties["RichTextBox"].SetValue("{Binding ElementName=" + modelItem.Properties["Name"].ComputedValue?.ToString() + "}");
					// The tool strip is added to the end of the parent's content collection,
					// beside the rich text box rather than inside it.
					modelItem.Parent.Content.Collection.Add(item);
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
				ModelItem modelItem = parameter as ModelItem;
				if (modelItem != null)
				{
					ModelItem item = ModelFactory.CreateItem(modelItem.Parent.Context, new TypeIdentifier("C1.WPF.RichTextBox.Ribbon.C1RichTextBoxRibbon"));
					// This mirrors the tool strip command, differing only in the created type.
					item.Properties["RichTextBox"].SetValue("{Binding ElementName=" + modelItem.Properties["Name"].ComputedValue?.ToString() + "}");
					modelItem.Parent.Content.Collection.Add(item);
				}
			}
		}
	}
}

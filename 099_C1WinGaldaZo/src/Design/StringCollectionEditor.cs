/*
 * Collection editor for string items that uses the default form unchanged and reports its own help
 * topic.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class StringCollectionEditor : CollectionEditor
	{
		protected override string HelpTopic
		{
			get
			{
				// Given to the help system in place of the editor's default topic.
				return "GaldaZo.C1ComboBox.Items";
			}
		}

		public StringCollectionEditor(Type type) : base(type)
		{
		}

		protected override CollectionForm CreateCollectionForm()
		{
			// no need to customize collection editor
			return base.CreateCollectionForm();
		}
	}
}

using System;
using System.Resources;

namespace C1.Win.C1List.Localization
{
	// The list's strings classes and localized attributes (namespace C1.Win.C1List.Localization) stood in no
	// part; they are written from their callers, after the grid's Strings.Designer.cs: the English texts,
	// looked up through the framework's StringsManager (C1.Win.Localization) by the attributes.

	[AttributeUsage(AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description) : base(typeof(Strings), key, description)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName) : base(typeof(Strings), categoryName)
		{
		}
		public C1CategoryAttribute(string key, string categoryName) : base(typeof(Strings), key, categoryName)
		{
		}
	}

	/// <summary>
	/// The list's run-time messages.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public static class Strings
	{
		/// <summary>Gets or sets the resource manager used for the assembly's strings.</summary>
		public static ResourceManager ResourceManager { get; set; }

		internal static string StreamReaderNotInitialized { get { return "The stream reader is not initialized."; } }
		internal static string StreamWriterNotInitialized { get { return "The stream writer is not initialized."; } }
		internal static string BinaryReaderNotInitialized { get { return "The binary reader is not initialized."; } }
		internal static string BinaryWriterNotInitialized { get { return "The binary writer is not initialized."; } }
		internal static string FilePathNotInitialized { get { return "The file path is not initialized."; } }
		internal static string FilePathCanNotBeFound { get { return "The file path can not be found."; } }
		internal static string InvalidFileName { get { return "Invalid file name."; } }
		internal static string ValueGreaterZeroIsValid { get { return "Only a value greater than zero is valid."; } }
		internal static string ValueShouldBeGreater { get { return "The value should be greater."; } }
		internal static string NotANumber { get { return "The value is not a number."; } }
		internal static string DataFieldOrCaptionNotFound { get { return "No column has this data field or caption."; } }
		internal static string InvalidSplitName { get { return "Invalid split name."; } }
		internal static string CantRemoveLastVerticalSplit { get { return "The last vertical split can not be removed."; } }
		internal static string CantRemoveLastHorizontalSplit { get { return "The last horizontal split can not be removed."; } }
		internal static string PrintPreviewWindow { get { return "Print Preview"; } }
		internal static string ExportToEtc { get { return "Export to..."; } }
		internal static string CouldNotFindType { get { return "Could not find the type {0}."; } }
		internal static string PrintOptionsFormType { get { return "The print options form must derive from {0}."; } }
		internal static string CouldNotCreatePrintOptionsForm { get { return "Could not create the print options form {0}."; } }
		internal static string CouldNotCreateExportProvider { get { return "Could not create the export provider."; } }
		internal static string CouldNotInitializeFenleVel { get { return "Could not initialize the print preview."; } }
		internal static string PreparingDocument { get { return "Preparing document..."; } }
		internal static string PreparingDocumentComplete { get { return "Preparing document: complete."; } }
		internal static string RenderingDocument { get { return "Rendering document..."; } }
		internal static string RenderingDocumentComplete { get { return "Rendering document: complete."; } }
		internal static string Pass { get { return "(pass {0} of {1})"; } }
		internal static string ProcessingRow { get { return "Processing row {0} of {1}"; } }
	}

	/// <summary>
	/// The list designers' texts.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public static class DesignStrings
	{
		internal static string RetrieveFields { get { return "Retrieve Fields"; } }
		internal static string ClearFields { get { return "Clear Fields"; } }
		internal static string Design { get { return "Design..."; } }
		internal static string SaveLayout { get { return "Save Layout..."; } }
		internal static string LoadLayout { get { return "Load Layout..."; } }
		internal static string AboutC1List { get { return "About C1List"; } }
		internal static string AboutC1Combo { get { return "About C1Combo"; } }
		internal static string LayoutFiles { get { return "Layout files (*.xml)|*.xml|All files (*.*)|*.*"; } }
		internal static string CustomStyle { get { return "CustomStyle"; } }
		internal static string Appearance { get { return "Appearance"; } }
		internal static string C1ListTasks { get { return "C1List Tasks"; } }
		internal static string Caption { get { return "Caption"; } }
		internal static string CaptionStyle { get { return "Caption Style"; } }
		internal static string ChooseDataSource { get { return "Choose Data Source"; } }
		internal static string ColumnCaption { get { return "Column Caption"; } }
		internal static string ColumnStyle { get { return "Column Style"; } }
		internal static string ColumnTasks { get { return "Column Tasks"; } }
		internal static string DataField { get { return "Data Field"; } }
		internal static string Designer { get { return "Designer..."; } }
		internal static string EnableAlternatingRows { get { return "Enable Alternating Rows"; } }
		internal static string SelectColumn { get { return "Select Column"; } }
		internal static string Visible { get { return "Visible"; } }
		internal static string VisualStyle { get { return "Visual Style"; } }
	}
}

namespace C1.Util.Localization
{
	// the names under which 103_C1's files take the list's localized attributes
	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : C1.Win.C1List.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string description) : base(description, description)
		{
		}
		public C1DescriptionAttribute(string key, string description) : base(key, description)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : C1.Win.C1List.Localization.C1CategoryAttribute
	{
		public C1CategoryAttribute(string categoryName) : base(categoryName)
		{
		}
		public C1CategoryAttribute(string key, string categoryName) : base(key, categoryName)
		{
		}
	}
}

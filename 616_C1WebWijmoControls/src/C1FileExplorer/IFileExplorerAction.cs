using System;

namespace C1.Web.Wijmo.Controls.C1FileExplorer
{
	#region ** IFileExplorerAction List
	/// <summary>
	/// Interface that encapsulate the actions of the file explorer.
	/// </summary>
	internal interface IFileExplorerAction
	{
		/// <summary>
		/// Move the files and folders to new location.
		/// </summary>
		/// <param name="srcPath">The source file path.</param>
		/// <param name="desPath">The destination folder.</param>
		/// <returns>The action result.</returns>
		ActionResult Move(string[] srcPath, string desPath);

		/// <summary>
		/// Copy the files and folders to new location.
		/// </summary>
		/// <param name="srcPath">The source file path.</param>
		/// <param name="desPath">The destination folder.</param>
		/// <returns>The action result.</returns>
		ActionResult Copy(string[] srcPath, string desPath);

		/// <summary>
		/// Delete the files and folders.
		/// </summary>
		/// <param name="path">The file path.</param>
		/// <returns>The action result.</returns>
		ActionResult Delete(string[] path);

		/// <summary>
		/// Gets the files under the specified directory.
		/// </summary>
		/// <param name="path">The directory path.</param>
		/// <param name="searchPatterns">The search patterns of the files.</param>
		/// <returns>The files under that directory.</returns>
		System.Collections.Generic.List<IItem> GetItems(string path, string[] searchPatterns);

		/// <summary>
		/// Creates directory.
		/// </summary>
		/// <param name="path">The path of parent directory.</param>
		/// <param name="directoryName">The name of new directory.</param>
		/// <returns>The action result.</returns>
		ActionResult CreateDirectory(string path, string directoryName);

		/// <summary>
		/// Renames the specified file or directory.
		/// </summary>
		/// <param name="path">The old name of directory or file.</param>
		/// <param name="newName">The new name of directory or file.</param>
		/// <param name="allowFileExtensionRename">Whether the file extension may be renamed.</param>
		/// <returns>The action result.</returns>
		ActionResult Rename(string path, string newName, bool allowFileExtensionRename);
	}
	#endregion

	#region ** IItem List

	/// <summary>
	/// A file or folder entry as returned by GetItems; Size may be null where no byte count
	/// applies.
	/// </summary>
	internal interface IItem
	{
		string Path
		{
			get;
			set;
		}
		string Name
		{
			get;
			set;
		}
		string Icon
		{
			get;
			set;
		}
		Nullable<long> Size
		{
			get;
			set;
		}
	}

	#endregion
}

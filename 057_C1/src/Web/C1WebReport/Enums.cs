/*
 * Declares the public export-format flags, the export and image render method choices, and an
 * image preloading contract.
 */
using System;
using System.Collections;

namespace C1.Web.C1WebReport
{
	[Flags]
	public enum ExportFormatsEnum
	{
		None = 0,
		PDF = 1,
		HTML = 2,
		XLS = 4,
		RTF = 8,
		/// <summary>
		/// All is PDF|HTML|XLS|RTF, that is 1+2+4+8.
		/// </summary>
		All = 15,
	}

	public enum ExportRenderMethodEnum
	{
		File = 0,
		HttpHandler = 1,
	}

	internal interface IC1ImagesPreloader
	{
		bool PreloadImages { get; }
		IEnumerator GetImageEnumerator();
	}

	public enum ImageRenderMethodEnum
	{
		File = 0,
		HttpHandler = 1,
	}
}

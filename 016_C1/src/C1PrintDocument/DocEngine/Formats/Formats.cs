// The page-setting interfaces of the engine's drawels (C1.C1PrintDocument.DocEngine.Formats). No part declares them:
// written from their caller, Src/DrawelNewPage.cs, which implements them explicitly.
using System.Drawing.Printing;

namespace C1.C1PrintDocument.DocEngine.Formats
{
	public interface IDrawelPageSetting
	{
		PageSettings PageSettings { get; set; }
		int PageNoBase { get; set; }
	}

	public interface IDrawelNewPage : IDrawelPageSetting
	{
	}
}

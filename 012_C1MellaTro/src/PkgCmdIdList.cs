/*
 * Holds integer command IDs in hex blocks: 0x0100–0x0107 for top-level checking commands, 0x0110
 * on its own, 0x0120 for code-context items, 0x0140 for task-list context items and 0x0160 for
 * task-list window items. Every value is distinct.
 */
namespace C1.MellaTro
{
	#region PkgCmdIDList

	static class PkgCmdIDList
	{
		public const int cmdidStopCheck					= 0x0100;
		public const int cmdidCheckDocumentCommand		= 0x0101;
		public const int cmdidCheckProjectCommand		= 0x0102;
		public const int cmdidCheckSolutionCommand		= 0x0103;
		public const int cmdidCheckSelected				= 0x0104;
		public const int cmdidSpellCheckTool			= 0x0105;
		public const int cmdidOptions					= 0x0106;
		public const int cmdidAbout						= 0x0107;
		public const int cmdidVSCtxSpellCheck			= 0x0110;
		public const int cmdidCodeCtxShowToolWindow		= 0x0120;
		/// <summary>
		/// The code-context and task-list context blocks use matching offsets: ignore-all is
		/// base+1, add-to-dictionary base+2 and suggestions stub base+3, so 0x0121 pairs with
		/// 0x0141, 0x20 apart.
		/// </summary>
		public const int cmdidCodeCtxIgnoreAll			= 0x0121;
		public const int cmdidCodeCtxAddToDictionary	= 0x0122;
		public const int cmdidCodeCtxSuggestionsStub	= 0x0123;
		public const int cmdidTaskListCtxShowToolWindow	= 0x0140;
		public const int cmdidTaskListCtxIgnoreAll		= 0x0141;
		public const int cmdidTaskListCtxAddToDictionary= 0x0142;
		public const int cmdidTaskListCtxSuggestionsStub= 0x0143;
		public const int cmdidTaskListShowToolWindow	= 0x0160;
		public const int cmdidTaskListFilter			= 0x0161;
		public const int cmdidTaskListFilterHandler		= 0x0162;
	}

	#endregion PkgCmdIDList
}

// C1PrintDocument's fields and constants that 018's halves of the class (C1PrintDocument.cs, .2.cs, .3.cs) read
// and write and that neither they nor 019's half declare: the scripts, the flags, the page layouts of a
// generation, its progress, the printer's paper size, the events' handlers, the settings that live for the
// process. The behaviour is 018's (its properties, SetPropertiesToDefault, the generation and printing code).
// Written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The stages a generation's progress runs through: laying the document out, then writing the
        /// final page count into every page.</summary>
        private enum ProgressStageEnum
        {
            GenerateDocument,
            UpdatePageCount,
        }

        /// <summary>The bits of <see cref="_flags"/> (018's SetPropertiesToDefault starts them at 4: all of these
        /// off, as their DefaultValue attributes say).</summary>
        private const int c_flgUseGdiPlusTextRendering = 0x01;
        private const int c_flgDoEvetns = 0x02;
        private const int c_flgAddWarningsWhenErrorInScript = 0x08;
        private const int c_flgShowTagsInputDialog = 0x10;

        /// <summary>The DEVMODE paper lengths are tenths of a millimetre.</summary>
        private const int c_pidDocumentInfo = 10;

        /// <summary>The style's font property (the id 018's font lookups read the style by).</summary>
        private const int c_pidUsageInfo = Style.c_propFont;

        /// <summary>The shares of a generation's progress: laying out, then updating the page count.</summary>
        private const double c_GenerationStagePercent = 0.9;
        private const double c_UpdatePageCountStagePerce = 0.1;

        /// <summary>The document format from which a TalleRen document keeps its reflowable flag.</summary>
        private static readonly Version s_TalleRenReflowableDocumentFormatVersion = new Version(2, 7);

        private static bool s_BuildSerializerLog;

        private int _flags;
        private UnitTypeEnum _resolvedUnit;
        private string _tagCloseParent;
        private float _deserializedCreationDpi;

        private string _documentStartingScript;
        private string _documentEndedScript;
        private string _pageConfigureScript;
        private string _errorScript;
        private ScriptEngineBase _scriptEngine;

        internal bool _addNagWatermark;
        internal bool _doNotResetPageSettingsToDefault;
        internal bool _doNotUpdatePageCount;
        private bool _processLastPageLayout;
        private bool _maxPossiblePages;
        private bool _cancel;

        private PageLayout _currentPageLayout;
        private PageLayout _savedCurrentPageLayout;
        private PageLayout _userPageLayout;
        private PageLayout _renderObjectPageLayout;
        private Hashtable _renderObjectPageLayoutsStack;
        private C1Page _lastAddedPage;
        private int _curPageNo;
        private int _resetPageIndex;

        private ProgressStageEnum _progressStage;
        private int _progressCur;
        private int _progressMax;

        private double _printerPaperWidth;
        private double _printerPaperHeight;

        private EventHandler _defaultUnitChanged;
        private EventHandler _resolvedUnitChanged;
        private EventHandler _beforePagesClear;
        private EventHandler _pagesClear;
        private EventHandler _formsStyleChanged;
        private EventHandler _generateDocument;
        private PageEventHandler _pageDeleted;

        /// <summary>The fonts of a document gathered once each (018's half finds and adds them).</summary>
        internal partial class UniqueFonts
        {
            /// <summary>The fonts by name, each a list of the fonts of that name.</summary>
            private readonly Hashtable _fonts = new Hashtable();

            /// <summary>Every font gathered.</summary>
            public Font[] GetFonts()
            {
                List<Font> fonts = new List<Font>();
                foreach (ArrayList list in _fonts.Values)
                {
                    foreach (Font font in list)
                        fonts.Add(font);
                }
                return fonts.ToArray();
            }
        }
    }
}

/*
 * Finds the Razor control block under the caret in a .cshtml or .vbhtml file and parses it into an
 * MVCControl. One GetMVCControl overload works from the active document of the Visual Studio
 * automation object, and the other from an editor text buffer and view. Both give the file text to
 * RazorParser to locate blocks, then use CreateParser to pick a parser by the block's code type
 * and call its GetControlSetting on the block content.
 */
using C1.Web.Mvc.Services;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.IO;

namespace C1.Web.Mvc
{
    public class ParserManager
    {
        public ParserManager()
        {
        }

        /// <summary>
        /// Create Parser
        /// </summary>
        /// <param name="type">Code type of the control block.</param>
        /// <returns>The parser for the code type.</returns>
        internal BaseHtmlParser CreateParser(BlockCodeType type)
        {
            // Returns null for any code type other than these three.
            switch (type)
            {
                case BlockCodeType.CSharp:
                    return new CSHtmlParser();
                case BlockCodeType.VB:
                    return new VBHtmlParser();
                case BlockCodeType.HTMLNode:
                    return new CoreHtmlParser();
            }

            return null;
        }

        /// <summary>
        /// Get MVC Control data.
        /// </summary>
        /// <returns>MVC Control.</returns>
        public MVCControl GetMVCControl(IServiceProvider serviceProvider, IMvcProject projectInfo)
        {
            DTE dte = (DTE)serviceProvider.GetService(typeof(DTE));
            if (dte.ActiveDocument != null)
            {
                TextDocument textDocument = (TextDocument)dte.ActiveDocument.Object("TextDocument");
                var inText = textDocument.StartPoint.CreateEditPoint().GetText(textDocument.EndPoint.CreateEditPoint());
                var buff = dte.ActiveDocument.FullName;
                buff = buff.ToLowerInvariant();
                // The name is lower-cased first, so the extension check ignores case. Any other
                // file yields null.
                if (buff.EndsWith(".cshtml") || buff.EndsWith(".vbhtml"))
                {
                    MVCControl mvcControl = null;
                    // Without project information, the code type stays VB. An ASP.NET Core project
                    // gets HTMLNode before the C# check is made, whatever its language.
                    BlockCodeType codeType = BlockCodeType.VB;
                    if (projectInfo != null)
                    {
                        if (projectInfo.IsAspNetCore)
                        {
                            codeType = BlockCodeType.HTMLNode;
                        }
                        else if (projectInfo.IsCs)
                        {
                            codeType = BlockCodeType.CSharp;
                        }
                    }
                    RazorParser parser = new RazorParser(inText, codeType);
                    // Any exception from locating or parsing the block, including a
                    // FormatException for an unterminated literal, makes the method return null.
                    try
                    {
                        var block = parser.GetControlBlockAt(textDocument.Selection.ActivePoint.CreateEditPoint());

                        if (block != null)
                        {
                            var p = CreateParser(block.CodeType);
                            if (p != null)
                            {
                                mvcControl = p.GetControlSetting(block.Content);
                            }

                            if (mvcControl != null)
                            {
                                // The block's positions are copied onto the control, so callers
                                // know which range of the document it came from.
                                mvcControl.StartIndex = block.StartIndex;
                                mvcControl.EndIndex = block.EndIndex;
                                return mvcControl;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        private string GetFileName(ITextBuffer buffer)
        {
            IVsTextBuffer vsBuffer;
            // Reads the file path through the shell's IVsTextBuffer and IPersistFileFormat
            // interfaces. Null is returned when either interface is missing.
            buffer.Properties.TryGetProperty<IVsTextBuffer>(typeof(IVsTextBuffer), out vsBuffer);
            if (vsBuffer != null)
            {
                var persistFileFormat = vsBuffer as IPersistFileFormat;
                string ppzsFilename = null;
                if (persistFileFormat != null)
                {
                    uint iii;
                    persistFileFormat.GetCurFile(out ppzsFilename, out iii);
                }

                return ppzsFilename;
            }

            return null;
        }

        /// <summary>
        /// Get MVC Control data.
        /// </summary>
        /// <returns>MVC Control.</returns>
        public MVCControl GetMVCControl(ITextBuffer textBuffer, ITextView textView)
        {
            ITextCaret caretPosition = textView.Caret;
            // GetFileName can return null, and then no file name is matched.
            var filename = (GetFileName(textBuffer) ?? string.Empty).ToLowerInvariant();

            MVCControl mvcControl = null;

            if (filename.EndsWith(".cshtml") || filename.EndsWith(".vbhtml"))
            {
                var point = caretPosition.Position.BufferPosition;
                // A caret at position 0 yields no control.
                if (point > 0)
                {
                    int pos = point.Position, key;
                    // Only the extension chooses between C# and VB here; no project information is
                    // used.
                    var fname = filename.EndsWith(".cshtml");
                    // Reads the current buffer text, so unsaved edits in the buffer are seen.
                    RazorParser parser = new RazorParser(textBuffer.CurrentSnapshot.GetText(),
                        fname ? BlockCodeType.CSharp : BlockCodeType.VB);
                    var blocks = parser.GetControlBlocks();
                    for (key = 0; key < blocks.Count; key++)
                    {
                        var block = blocks[key];
                        // The range test includes both ends and the loop keeps going, so when
                        // blocks overlap, the last matching block wins.
                        if (block.StartIndex <= pos && block.EndIndex >= pos)
                        {
                            ParserManager manager = new ParserManager();
                            mvcControl = manager.CreateParser(block.CodeType)
                                .GetControlSetting(block.Content);
                        }
                    }
                }
            }

            return mvcControl;
        }
    }

}

/*
 * Finds C1 control code in a Razor view and maps an editor position to the control under it.
 * RazorParser parses the view with the Razor engine and keeps expression blocks whose code starts
 * with "Html.C1().". For non-VB views it also scans the markup with HtmlAgilityPack for elements
 * named "c1-…" that lie outside Razor comments. Each hit becomes a ControlBlockCode with its code
 * text and a start and end offset, which GetControlBlockAt compares with the caret offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HtmlAgilityPack;

// ReSharper disable once CheckNamespace
namespace C1.Web.Mvc
{
    internal class RazorParser
    {
        private readonly string html;
        private readonly BlockCodeType codeType;
        /// <summary>
        /// Carries the "inside @* … *@" state from one text node to the next during the
        /// document-order walk of the HTML tree.
        /// </summary>
        private bool isRazorComment = false;

        public RazorParser(string htmlCode, BlockCodeType type)
        {
            this.html = htmlCode;
            this.codeType = type;
        }

        public List<ControlBlockCode> GetControlBlocks()
        {
            List<ControlBlockCode> result = new List<ControlBlockCode>();
            if (codeType == BlockCodeType.VB)
            {
                System.Web.Razor.RazorEngineHost host = new System.Web.Razor.RazorEngineHost(new System.Web.Razor.VBRazorCodeLanguage());
                System.Web.Razor.RazorTemplateEngine engine = new System.Web.Razor.RazorTemplateEngine(host);
                using (TextReader txtReader = new StringReader(this.html))
                {
                    System.Web.Razor.ParserResults results = engine.ParseTemplate(txtReader);
                    // When parsing fails no Razor blocks are collected; for C# the c1- element
                    // scan below still runs.
                    if (results.Success)
                    {
                        result = GetControlBlocks(results.Document, this.codeType);
                    }
                }
            }
            else
            {
                System.Web.Razor.RazorEngineHost host = new System.Web.Razor.RazorEngineHost(new System.Web.Razor.CSharpRazorCodeLanguage());
                System.Web.Razor.RazorTemplateEngine engine = new System.Web.Razor.RazorTemplateEngine(host);

                using (TextReader txtReader = new StringReader(this.html))
                {
                    System.Web.Razor.ParserResults results1 = engine.ParseTemplate(txtReader);
                    if (results1.Success)
                    {
                        result = GetControlBlocks(results1.Document, BlockCodeType.CSharp);
                    }
                }

                // Tag-style controls are found on a second pass over the same text, so their
                // blocks come after all Razor expression blocks in the result.
                HtmlDocument hd = new HtmlDocument();
                hd.LoadHtml(html);
                if (hd.DocumentNode != null)
                {
                    List<ControlBlockCode> blocks = GetControlBlocks(hd.DocumentNode, BlockCodeType.HTMLNode);
                    if (blocks.Count > 0)
                    {
                        result.AddRange(blocks);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inside a comment, the comment stays open if this text has no "*@" or has "@*" before it.
        /// Outside, a comment opens when the last "@*" has no "*@" after it. For example "a @* b"
        /// opens one and "@* b *@" does not.
        /// </summary>
        private bool IsRazorCommentOpened(string html, bool IsOpened = false)
        {
            if (IsOpened)
            {
                var closeTagIndex = html.IndexOf("*@");
                return closeTagIndex < 0 || html.IndexOf("@*", 0, closeTagIndex) >= 0;
            }
            else
            {
                var openTagIndex = html.LastIndexOf("@*");
                return openTagIndex >= 0 && html.IndexOf("*@", openTagIndex + 2) < 0;
            }
        }

        private List<ControlBlockCode> GetControlBlocks(HtmlAgilityPack.HtmlNode node, BlockCodeType type)
        {
            List<ControlBlockCode> blocks = new List<ControlBlockCode>();
            if (node != null)
            {
                // The root node has no parent, so each walk starts outside a comment.
                isRazorComment = node.ParentNode == null ? false : isRazorComment;
                // Matching elements are taken whole; their children are not searched.
                if (node.Name.StartsWith("c1-") && !isRazorComment)
                {
                    blocks.Add(new ControlBlockCode(node, BlockCodeType.HTMLNode));
                }
                else if (node.ChildNodes.Count == 0)
                {
                    // Only leaf nodes, such as text between tags, can open or close a Razor
                    // comment span.
                    isRazorComment = IsRazorCommentOpened(node.InnerHtml, isRazorComment);
                }
                else
                {
                    foreach (var item in node.ChildNodes)
                    {
                        blocks.AddRange(GetControlBlocks(item, type));
                    }
                }
            }
            return blocks;
        }

        private List<ControlBlockCode> GetControlBlocks(System.Web.Razor.Parser.SyntaxTree.Block block, BlockCodeType type)
        {
            List<ControlBlockCode> blocks = new List<ControlBlockCode>();

            if (block != null)
            {
                if (block.Type == System.Web.Razor.Parser.SyntaxTree.BlockType.Expression)
                {
                    string str = string.Empty;
                    foreach (var child in block.Children)
                    {
                        var span = child as System.Web.Razor.Parser.SyntaxTree.Span;

                        // Code spans are joined in order until the text so far starts with the
                        // prefix; then the whole expression block is taken once.
                        if (span != null && span.Kind == System.Web.Razor.Parser.SyntaxTree.SpanKind.Code)
                        {
                            str += span.Content;
                        }

                        if (str.StartsWith("Html.C1()."))
                        {
                            blocks.Add(new ControlBlockCode(block, type));
                            break;
                        }
                    }
                }
                else
                {
                    // Non-expression blocks are searched recursively; span children cast to null
                    // and add nothing.
                    foreach (var item in block.Children)
                    {
                        blocks.AddRange(GetControlBlocks(item as System.Web.Razor.Parser.SyntaxTree.Block, type));
                    }
                }
            }

            return blocks;
        }

        /// <summary>
        /// Reparses the whole view on each call and returns the first block whose inclusive
        /// StartIndex to EndIndex range holds the edit point's absolute offset, or null.
        /// </summary>
        public ControlBlockCode GetControlBlockAt(EnvDTE.EditPoint point)
        {
            var index = point.AbsoluteCharOffset;
            List<ControlBlockCode> blocks = this.GetControlBlocks();
            if (blocks.Count > 0)
            {
                foreach (ControlBlockCode block in blocks)
                {
                    if (block.StartIndex <= index && block.EndIndex >= index)
                    {
                        return block;
                    }
                }
            }
            return null;
        }
    }

    internal class ControlBlockCode
    {
        public ControlBlockCode(System.Web.Razor.Parser.SyntaxTree.Block baseBlock, BlockCodeType type)
        {
            this.CodeType = type;
            this.ParseBlock(baseBlock);
        }

        public ControlBlockCode(HtmlNode node, BlockCodeType type)
        {
            this.CodeType = type;
            this.ParseFromHtmlNode(node);
        }

        public int StartIndex { get; private set; }
        public int EndIndex { get; private set; }
        public string Content { get; private set; }
        public BlockCodeType CodeType { get; set; }

        private void ParseFromHtmlNode(HtmlNode node)
        {
            this.Content = node.OwnerDocument.Text.Substring(node.StreamPosition, node.OuterLength);
            this.StartIndex = node.StreamPosition - (node.Line - 2);
            var nextNode = node.NextSibling;
            if (nextNode != null)
            {
                // With a following sibling, the range runs up to that sibling's adjusted start, so
                // text between the two nodes also maps to this control.
                this.EndIndex = nextNode.StreamPosition - (nextNode.Line - 2);
            }
            else
            {
                this.EndIndex = StartIndex + node.OuterLength - 1;
            }
        }

        private void ParseBlock(System.Web.Razor.Parser.SyntaxTree.Block baseBlock)
        {
            if (baseBlock == null)
            {
                return;
            }

            // Razor's LineIndex is zero-based, so subtracting LineIndex − 1 gives the same shift
            // as the HTML case: one character per earlier line, plus one.
            this.StartIndex = baseBlock.Start.AbsoluteIndex - (baseBlock.Start.LineIndex - 1);

            foreach (var child in baseBlock.Children)
            {
                var span = child as System.Web.Razor.Parser.SyntaxTree.Span;

                if (span != null && span.Kind == System.Web.Razor.Parser.SyntaxTree.SpanKind.Code)
                {
                    // Content starts null and collects only code spans, so markup inside the
                    // expression is left out.
                    this.Content += span.Content;
                }
            }

            var lastNode = baseBlock.Children.Last();
            this.EndIndex = lastNode.Start.AbsoluteIndex - (lastNode.Start.LineIndex - 1) + lastNode.Length;
        }
    }
}

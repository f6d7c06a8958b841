/*
 * Wraps spell-check findings in an MSHTML document and keeps the user's added words. A SpellTarget
 * pairs a found word with the live IHTMLTxtRange that covers it. Its edits go straight into the
 * document through that range. Pasting a correction or deleting a duplicate changes the page, and
 * the range is then selected. WordList holds unique user words keyed by their string hash code,
 * and each add, remove or non-empty clear calls RefreshMonitors(true) on the owning checker.
 * WordDictionary is a plain string-to-string map, and the SmartAssembly namespace declares
 * memberless attribute classes.
 */
namespace C1.Win.LandeRoChecker
{
    using C1.Win.LandeRoChecker.Interfaces;

    internal class SpellTarget
    {
        /// <summary>
        /// Word text exactly as passed to the constructor; Text returns it unchanged.
        /// </summary>
        private string name;

        /// <summary>
        /// Live document range over the word; Correct and DeleteDuplicate change the document
        /// through it, and AdjustRangeAtStart moves its start.
        /// </summary>
        private IHTMLTxtRange range;

        /// <summary>
        /// Set by the creator and only read back through Duplicate; nothing in this class changes
        /// it.
        /// </summary>
        private bool duplicate;

        /// <summary>
        /// Used to create markup pointers that read or move the edges of range.
        /// </summary>
        private IMarkupServices markupServices;

        /// <summary>
        /// Stores the arguments as given with no null checks, so a null range or markupServices
        /// fails only when a member first uses it.
        /// </summary>
        public SpellTarget(string text,
                        IHTMLTxtRange range,
                        IMarkupServices markupServices,
                        bool duplicate)
        {
            this.name = text;
            this.range = range;
            this.duplicate = duplicate;
            this.markupServices = markupServices;
        }

        public bool Duplicate
        {
            get
            {
                return this.duplicate;
            }
        }

        public bool ReadOnly
        {
            get
            {
                // Editability is judged on the element that contains the range, not on the range
                // itself.
                IHTMLElement p = this.range.parentElement();
                if (p != null)
                {
                    return !this.IsContentEditable(p);
                }

                // With no parent element, the target counts as writable.
                return false;
            }
        }

        public string Text
        {
            get
            {
                return this.name;
            }
        }

        public void Correct(string newText)
        {
            // Replacement goes through WebDocumentWrapper.PasteText, and the range is then
            // selected so the document selection follows the target.
            WebDocumentWrapper.PasteText(this.range, newText);
            this.range.select();
        }

        public void Select()
        {
            this.range.select();
        }

        public void DeleteDuplicate()
        {
            // Must run before the paste: it widens the range backward so markup just before the
            // word is removed along with it.
            this.AdjustRangeAtStart();
            // Pasting empty HTML deletes everything the adjusted range covers.
            this.range.pasteHTML(string.Empty);
            this.range.select();
        }

        /// <summary>
        /// Moves two new pointers to this range's edges and compares the start edge with the given
        /// pointer; circum is nonzero when both sit at the same position, which gives true. Failure
        /// to create pointers or to compare yields false, while MovePointersToRange sits outside
        /// any try.
        /// </summary>
        public bool CompareWordStart(IMarkupPointer start)
        {
            // get one-step wider range to determine that range matched start completely
            IMarkupPointer wide_start;
            IMarkupPointer wide_end;
            try
            {
                this.markupServices.CreateMarkupPointer(out wide_start);
                this.markupServices.CreateMarkupPointer(out wide_end);
            } 
            catch
            {
                // Pointer creation failed, so the match is reported as false.
                return false;
            }

            this.markupServices.MovePointersToRange(this.range, wide_start, wide_end);
            int circum;
            try
            {
                wide_start.IsEqualTo(start, out circum);
                return circum != 0;
            } 
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves editability by walking up from the element: an IHTMLElement3 answer is used
        /// directly, TEXTAREA counts as editable, and otherwise the contentEditable attribute
        /// decides or defers to the parent.
        /// </summary>
        internal bool IsContentEditable(IHTMLElement element)
        {
            if (element == null)
            {
                // A null element, including a null parent at the top of the recursion, counts as
                // not editable.
                return false;
            }

            IHTMLElement3 iHTMLElement3 = (IHTMLElement3)element;
            if (iHTMLElement3 != null)
            {
                return iHTMLElement3.isContentEditable;
            }

            // The third argument makes the comparison ignore case, so "textarea" also matches.
            if (string.Compare("TEXTAREA", element.tagName, true) == 0)
            {
                return true;
            }

            string content = element.getAttribute("contentEditable", 0);
            // A missing attribute or any value other than exactly "true" or "false", for example
            // "inherit", leaves the decision to the parent element.
            if (content == null || (content != "true" && content != "false"))
            {
                IHTMLElement parent = element.parentElement;
                return this.IsContentEditable(parent);
            }

            // At this point content is "true" or "false", so the result is true only for "true".
            return content != null && content != "false";
        }

        /// <summary>
        /// Widens range by moving its start back one character so that tags right before the word
        /// are included. If that step picks up a line break, the start moves forward to the next
        /// word beginning instead. Any failure leaves the range unchanged.
        /// </summary>
        private void AdjustRangeAtStart()
        {
            // Value corresponds to "\r\n"
            if (this.range.htmlText.StartsWith("\r\n"))
            {
                // A range whose HTML already starts with a line break is left as it is.
                return;
            }

            IMarkupPointer range_start;
            IMarkupPointer range_end;
            IMarkupPointer temp;
            try
            {
                this.markupServices.CreateMarkupPointer(out range_start);
                this.markupServices.CreateMarkupPointer(out range_end);
                this.markupServices.CreateMarkupPointer(out temp);
            }
            catch
            {
                // Pointer creation failed, so the range is left unchanged.
                return;
            }

            // Copies the range edges into the pointers; only range_start is moved afterwards, so
            // the end edge stays put.
            this.markupServices.MovePointersToRange(this.range, range_start, range_end);
            temp.MoveToPointer(range_start);
            try
            {
                // Adjust range to capture tags on the beginning if any
                range_start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_PREVCHAR);
            }
            catch
            {
                // If the start cannot step back, the range is left unchanged.
                return;
            }

            // Writes the widened edges back into range, which is what the later paste in
            // DeleteDuplicate acts on.
            this.markupServices.MoveRangeToPointers(range_start, range_end, this.range);

            // Adjust range to expand word selection to whole word if \n is captured
            if (this.range.text.IndexOf("\r\n") >= 0)
            {
                // Example: if stepping back crossed the line break before the word, the start
                // moves forward to that word's beginning, so the line break itself is not deleted.
                range_start.MoveUnit(_MOVEUNIT_ACTION.MOVEUNIT_NEXTWORDBEGIN);
                this.markupServices.MoveRangeToPointers(range_start, range_end, this.range);
            }
        }
    }
}
namespace C1.Win.LandeRoChecker
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    /// <summary>
    /// Provides simple accessor to adding new words to the user's own dictionary using LandeRoChecker.
    /// </summary>
    public class WordList : KeyedCollection<int, string>
    {
        /// <summary>
        /// Owning checker, told about every change; OnWordChanged tolerates null.
        /// </summary>
        private LandeRoChecker baseSpell;

        /// <summary>
        /// Only code in this assembly can create a list, always bound to one checker.
        /// </summary>
        internal WordList(LandeRoChecker spell)
        {
            this.baseSpell = spell;
        }

        /// <summary>
        /// This member overrides KeyedCollection(Of Integer, String).ClearItems.
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing an empty list does nothing and sends no refresh.
            if (this.Count > 0)
            {
                base.ClearItems();
                this.OnWordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        /// <summary>
        /// Inserts an element into the System.Collections.ObjectModel.Collection(Of
        /// Integer, String) at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, string item)
        {
            // Collection<string>.Contains does a linear search by value, so adding a word already
            // present is silently ignored with no refresh. Two different words with the same hash
            // code pass this check but then clash as keys, and base.InsertItem throws.
            if (!base.Contains(item))
            {
                base.InsertItem(index, item);
                this.OnWordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }
        }

        /// <summary>
        /// Removes the element at the specified index of the System.Collections.ObjectModel.Collection(Of
        /// Integer, String).
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // Every removal refreshes the checker and passes the removed item's index.
            base.RemoveItem(index);
            this.OnWordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>
        /// This member overrides KeyedCollection(Of Integer, String).SetItem.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace with item.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        /// <exception cref="System.NotSupportedException">Replacing items is not supported by the
        /// collection.</exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetItem(int index, string item)
        {
            // Replacing a word by index always throws, including through the indexer setter; to
            // change a word, remove it and add the new one.
            throw new NotSupportedException("Cannot change items in the list.");
        }

        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected override int GetKeyForItem(string item)
        {
            // Keys are string hash codes, so a key lookup needs the word's hash, as in
            // list[word.GetHashCode()].
            return item.GetHashCode();
        }

        private void OnWordChanged(ListChangedEventArgs e)
        {
            // Every kind of change, whether add, remove or reset, leads to the same
            // RefreshMonitors(true) call.
            if (this.baseSpell != null)
            {
                this.baseSpell.RefreshMonitors(true);
            }
        }
    }
}
namespace C1.Win.LandeRoChecker
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents custom user translation of the word.
    /// </summary>
    public class WordDictionary : Dictionary<string, string>
    {
    }
}
namespace SmartAssembly.Attributes {

    /// <summary>
    /// These attribute classes have no members, so only their presence matters; each AttributeUsage
    /// lists the targets it may be placed on.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Assembly | global::System.AttributeTargets.Module | global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Method | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Interface)]
    internal sealed class DoNotObfuscateTypeAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Assembly | global::System.AttributeTargets.Module | global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.Delegate)]
    internal sealed class DoNotPruneAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Interface)]
    internal sealed class DoNotPruneTypeAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Interface)]
    internal sealed class DoNotSealTypeAttribute : System.Attribute
    {
    }


    /// <summary>
    /// Can be applied only to methods.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Method | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface)]
    internal sealed class ObfuscateToAttribute : global::System.Attribute
    {
        /// <summary>
        /// The constructor takes a name but the attribute exposes no member that returns it.
        /// </summary>
        public ObfuscateToAttribute(string newName)
        {
        }
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Interface)]
    internal sealed class ObfuscateNamespaceToAttribute : global::System.Attribute
    {
        public ObfuscateNamespaceToAttribute(string newName)
        {
        }
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Assembly | global::System.AttributeTargets.Module | global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
    internal sealed class DoNotEncodeStringsAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : global::System.Attribute
    {
    }


    [global::System.AttributeUsage(global::System.AttributeTargets.Assembly | global::System.AttributeTargets.Module | global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method)]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : global::System.Attribute
    {
    }


}

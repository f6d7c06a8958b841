// In no part: the names a render object's anchors have where they are laid out, written from their callers
// (519's DocumentHandler gathering a document's anchors, the RTF and XLS exporters' bookmarks) and the document's
// element count its layout's progress is measured by (519's RenderIndex adds to it). An anchor's name may hold
// expressions ([...] tags): the name is the text those give in the object's or fragment's context.
namespace C1.FenleVel
{
    public abstract partial class RenderObject
    {
        /// <summary>The object's anchors, or null when it has none.</summary>
        internal C1AnchorCollection GetAnchors()
        {
            return HasAnchors ? Anchors : null;
        }

        /// <summary>The name of one of the object's anchors with its expressions resolved for the object.</summary>
        internal string GetAnchorName(C1Anchor anchor)
        {
            return ResolveAnchorName(Document, anchor, this);
        }

        internal static string ResolveAnchorName(C1PrintDocument document, C1Anchor anchor, Scripting.IScriptContext context)
        {
            if (anchor == null)
                return null;
            string name = anchor.Name;
            if (string.IsNullOrEmpty(name) || document == null || document.ScriptEngine == null)
                return name;
            return document.ScriptEngine.Format(name, context, true);
        }
    }

    public abstract partial class RenderFragment
    {
        /// <summary>The name of one of the object's anchors with its expressions resolved on this fragment (its
        /// page, its data).</summary>
        internal string GetAnchorName(C1Anchor anchor)
        {
            return RenderObject.ResolveAnchorName(Document, anchor, this);
        }
    }

    public partial class C1PrintDocument
    {
        /// <summary>How many elements the document's layout goes through (its progress measure); the kinds that
        /// make elements while they lay out (an index's entries) add to it.</summary>
        internal int TotalDocElements { get; set; }
    }
}

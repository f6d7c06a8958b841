// In no part: RenderObject.CalculatedAnchor, which 019's document registers under its alias 89: one of an object's
// anchors with its name as the layout calculated it (the [...] expressions of the name resolved in the object's or
// fragment's context), kept with the generated document so that a loaded one finds its anchors by the names the
// pages show. Written from that caller and AnchorNames.cs's ResolveAnchorName.
namespace C1.FenleVel
{
    public abstract partial class RenderObject
    {
        internal class CalculatedAnchor
        {
            /// <summary>For the reader: the anchor and name are read into it.</summary>
            internal CalculatedAnchor()
            {
            }

            /// <summary>The anchor with its name resolved in <paramref name="context"/> (the object or fragment).</summary>
            internal CalculatedAnchor(C1PrintDocument document, C1Anchor anchor, Scripting.IScriptContext context)
            {
                Anchor = anchor;
                Name = ResolveAnchorName(document, anchor, context);
            }

            public C1Anchor Anchor;

            /// <summary>The anchor's name as calculated.</summary>
            public string Name;
        }
    }
}

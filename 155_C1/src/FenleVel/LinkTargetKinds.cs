// In no part under C1.FenleVel (the classic engine's C1.FenleVelClient ones are other classes): two kinds of link
// target 019's document names in its serialization aliases: a target the program handles itself (the viewer
// leaves the jump to the program's hyperlink handler: no address, no page), and an anchor in another document
// file. Written from those callers over src/FenleVel/Hyperlinks.cs' C1LinkTarget and C1LinkTargetAnchor, as the classic
// engine has them.
using System.Text;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>A link target the program handles itself.</summary>
    public class C1LinkTargetUser : C1LinkTarget
    {
        public C1LinkTargetUser()
        {
        }
    }

    /// <summary>An anchor in another document: the document's file and the anchor's name.</summary>
    public class C1LinkTargetExternalAnchor : C1LinkTargetAnchor
    {
        private string _documentFileName;

        public C1LinkTargetExternalAnchor()
        {
        }

        public C1LinkTargetExternalAnchor(string documentFileName, string anchorName)
            : base(anchorName)
        {
            _documentFileName = documentFileName;
        }

        public string DocumentFileName
        {
            get { return _documentFileName ?? string.Empty; }
        }

        /// <summary>The file, then the anchor: file#anchor.</summary>
        public override string URL
        {
            get { return DocumentFileName + base.URL; }
        }

        internal override void FromMetafileTag(string[] items)
        {
            base.FromMetafileTag(items);
            _documentFileName = items.Length >= 3 ? items[2] : null;
        }

        internal override void ToMetafileTag(StringBuilder sb)
        {
            base.ToMetafileTag(sb);
            AppendField(sb, DocumentFileName);
        }

        /// <summary>The file name and the anchor name with their page tags replaced (as the anchor's name is).</summary>
        internal override bool ResolveCalculatedValues(C1PrintDocument document, IScriptContext context, out C1LinkTarget calculatedLinkTarget, out bool dataDependent)
        {
            DependenciesEnum dependency = DependenciesEnum.None;
            string name = AnchorName;
            string fileName = DocumentFileName;
            bool nameChanged = ResolveCalculatedValue(document, context, ref name, ref dependency);
            bool fileChanged = ResolveCalculatedValue(document, context, ref fileName, ref dependency);
            if (nameChanged || fileChanged)
            {
                dataDependent = (dependency & DependenciesEnum.DependsOnDataBinding) != 0;
                calculatedLinkTarget = new C1LinkTargetExternalAnchor(fileName, name);
                return true;
            }
            calculatedLinkTarget = null;
            dataDependent = false;
            return false;
        }
    }
}

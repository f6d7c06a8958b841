// Written for this build from its caller, PdfOutlineItem (an outline item's /A entry): the action of an outline
// item or link of 014's obfuscated reader. No part holds it. Go-to actions resolve their destination in the document;
// URI and launch actions keep their target.
using System.Collections.Generic;

internal class PdfAction
{
    /// <summary>
    /// The action's type (/S): "/GoTo", "/URI", "/GoToR", "/Launch", "/Named"…
    /// </summary>
    public string ActionType;

    /// <summary>
    /// The destination in this document of a go-to action, or null.
    /// </summary>
    public PdfDestination Destination;

    /// <summary>
    /// The target of a URI action (/URI), a launch or remote go-to action (/F) or a named action (/N), or null.
    /// </summary>
    public string Target;

    PdfAction()
    {
    }

    /// <summary>
    /// The action of an action dictionary, or null when it names no type.
    /// </summary>
    public static PdfAction Create(PdfDocument document, Dictionary<string, object> action)
    {
        object type;
        if (action == null || !action.TryGetValue("/S", out type) || !(PdfObject.Unwrap(type) is string))
            return null;
        PdfAction result = new PdfAction { ActionType = (string)PdfObject.Unwrap(type) };
        object value;
        if (result.ActionType == "/GoTo" && action.TryGetValue("/D", out value))
            result.Destination = PdfDestination.Resolve(document, value);
        else if (action.TryGetValue("/URI", out value) || action.TryGetValue("/F", out value) || action.TryGetValue("/N", out value))
        {
            value = PdfObject.Unwrap(value);
            // a file specification dictionary names its file in /F
            Dictionary<string, object> spec = value as Dictionary<string, object>;
            if (spec != null && spec.TryGetValue("/F", out value))
                value = PdfObject.Unwrap(value);
            byte[] bytes = value as byte[];
            result.Target = bytes != null ? PdfDocument.TextString(bytes) : value as string;
        }
        return result;
    }
}

/*
 * Represents the current input file as one shared instance, Current; Equals accepts any object
 * whose type is File, and a null argument yields false.
 */
#nullable enable

namespace GrapeCity.Documents.PostScript
{
    internal class PsFile : PsObject
    {
        public static readonly PsFile Current = new PsFile();

        private PsFile()
            : base(PsObjectType.File)
        {
        }

        public override bool Equals(PsObject? other)
        {
            return other?.ObjType == PsObjectType.File;
        }

        public override string ToString()
        {
            return "currentfile";
        }
    }
}

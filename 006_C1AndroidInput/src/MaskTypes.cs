// The letter case a mask element forces and the span of text a mask edit covers. No Android file declares them:
// written from their callers (MaskHandler, MaskElement, MaskTextFieldDelegate).
namespace C1.Android.Input
{
    /// <summary>Letter-case conversion for masked characters.</summary>
    enum MaskCharCaseType { None, Upper, Lower }

    /// <summary>A span of the text: where it starts and how long it is.</summary>
    internal struct MaskRange
    {
        public int Location;
        public int Length;
    }
}

// In no part: small types the engine's recoveries name, written from their callers.
//   SurrogateKind: what 019's SurrogateClassifier.ClassifySurrogate makes of a UTF-16 code unit (the text
//   layout's line breaking keeps a surrogate pair together).
//   (INotify, the change notification between 519's barcode options and their nested option blocks, is 382's
//   C1.BarCode.INotify, which the options of C1.BarCode take.)

/// <summary>Whether a UTF-16 code unit is a whole character or one half of a surrogate pair.</summary>
internal enum SurrogateKind
{
    NotSurrogate,
    HighSurrogate,
    LowSurrogate,
}

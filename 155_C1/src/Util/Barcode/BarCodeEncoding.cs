// Written from its callers (019's BarcodeRenderer, DigitChecks and the encoders): the symbology a
// BarcodeRenderer draws (its Kind) and the error state an encoder reports (its Stage).

/// <summary>
/// The symbology of a <see cref="BarcodeRenderer"/>; each value selects the encoder class that its
/// Kind setter creates.
/// </summary>
internal enum BarCodeEncoding
{
    Gs1,
    Code93,
    Matrix,
    Composite,
    Digit,
    DataMatrix,
    Rss,
    Postnet,
    FourState,
    IntelligentMail,
    Supplement
}

/// <summary>
/// What stopped an encoder: nothing, a character it cannot encode (the renderer's StageIndex holds
/// its position) or a text of the wrong form as a whole.
/// </summary>
internal enum BarcodeError
{
    None,
    InvalidCharacter,
    Tag
}

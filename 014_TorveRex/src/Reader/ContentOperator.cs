// Written for this build from its caller, ContentStreamProcessor (014's obfuscated reader), whose operator table maps
// each content stream operator to one; no part held it.

/// <summary>
/// Carries out one content stream operator on the processor, taking its operands from the processor's stack.
/// </summary>
internal delegate void ContentOperator(ContentStreamProcessor processor);

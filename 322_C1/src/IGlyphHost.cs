/// <summary>
/// Gives access to a host's glyph controller.
/// </summary>
internal interface IGlyphHost
{
    GlyphController Controller { get; }
}

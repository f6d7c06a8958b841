/*
 * Lists the icons an attachment can be shown with.
 */
#pragma warning disable 1591


namespace C1.TorveRex
{
	internal enum AttachmentIconEnum
	{
		Paperclip,
		PushPin,
		Tag,
		Graph
	}
}
#pragma warning restore 1591

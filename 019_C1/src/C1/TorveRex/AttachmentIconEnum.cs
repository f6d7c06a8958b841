/*
 * Icons an attachment can show, with Paperclip first as the zero default.
 */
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

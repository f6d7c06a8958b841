/*
 * Abstract base for action objects, serialized in two ways: natively through the virtual NS_ hooks
 * that subclasses override, and as an XML string through the document's C1d serializer.
 * CreateAction returns null unless a subclass supplies a push-button action.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;
using TorveRex;

namespace C1.FenleVel
{
	/// <summary>
	/// The base class for all objects representing Actions in the C1PrintDocument.
	/// </summary>
	[C1ClassSerialization(true)]
	public abstract class ActionHandlerBase : IC1NativeSerializable
	{
		#region Serialization

		#region Native serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int DefaultVersion = 1;

		internal virtual void NS_Serialize(NativeWriter a) { }
		/// <summary>
		/// Reads properties until the reader has nothing left, passing each one to
		/// NS_DeserializeProp; subclasses add their cases there, not here.
		/// </summary>
		internal virtual void NS_Deserialize(NativeReader a)
		{
			while (a.CanRead()) NS_DeserializeProp(a);
		}
		internal virtual void NS_DeserializeProp(NativeReader a) { }

		#endregion

		void IC1NativeSerializable.Serialize(NativeWriter a) { NS_Serialize(a); }
		void IC1NativeSerializable.Deserialize(NativeReader a) { NS_Deserialize(a); }

		internal string ToSerializedString()
		{
			return C1PrintDocument.XmlSerializer(BeldaTorFormatEnum.C1d).SerializeToString(this, BeldaTorFormatEnum.C1d);
		}

		internal virtual PdfPushButton.Action CreateAction(int pageIndex, int buttonIndex) { return null; }

		/// <summary>
		/// Returns null when the deserialized object is not an ActionHandlerBase, because of the as
		/// cast.
		/// </summary>
		internal static ActionHandlerBase FromSerializedString(string serializedActionHandler)
		{
			return C1PrintDocument.XmlSerializer(BeldaTorFormatEnum.C1d).DeserializeFromString(serializedActionHandler, null) as ActionHandlerBase;
		}

		#endregion
	}
}

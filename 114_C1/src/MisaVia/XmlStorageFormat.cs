/*
 * Writes the storage's shared lists and its appointments as one XML document and rebuilds them
 * from it. Saving writes the MisaVia root with a version attribute and one container per non-empty
 * list, then Appointments. Loading walks the root's children and hands each container's subtree to
 * restoreCommonObjects or ReadAppointments, which call each item's FromXml. The container names
 * written on save must match the names LoadFromStream switches on, or that data is skipped.
 */
using C1.Win.MisaVia.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace C1.MisaVia
{
	/// <summary>
	/// Saves and loads storage contents as XML under a single MisaVia root.
	/// </summary>
	internal class XmlStorageFormat : StorageSerializerBase
	{
		internal static XmlWriterSettings WriterSettings;
		internal static XmlReaderSettings ReaderSettings;

		/// <summary>
		/// Returns the text of a simple element and leaves the reader past that text. It returns an
		/// empty string for an empty element, an element followed directly by its end tag, or a
		/// reader that is not Interactive. If the content is not text, the result is also empty,
		/// but the reader has already moved into the content.
		/// </summary>
		public static string ReadElementText(XmlReader pReader)
		{
			if (pReader.ReadState != ReadState.Interactive)
			{
				return string.Empty;
			}
			if (pReader.NodeType == XmlNodeType.Element && (pReader.IsEmptyElement || !pReader.Read() || pReader.NodeType == XmlNodeType.EndElement))
			{
				return string.Empty;
			}
			string result = string.Empty;
			if (pReader.NodeType == XmlNodeType.Text)
			{
				result = pReader.Value;
				pReader.Read();
			}
			return result;
		}
		static XmlStorageFormat()
		{
			XmlStorageFormat.WriterSettings = new XmlWriterSettings();
			XmlStorageFormat.ReaderSettings = new XmlReaderSettings();
			XmlStorageFormat.WriterSettings.OmitXmlDeclaration = true;
			XmlStorageFormat.ReaderSettings.ProhibitDtd = true;
			// Whitespace, comments and processing instructions are dropped because the load loops
			// stop at the first node that is not an element. Without this, indentation would end
			// each loop early.
			XmlStorageFormat.ReaderSettings.IgnoreWhitespace = true;
			XmlStorageFormat.ReaderSettings.IgnoreComments = true;
			XmlStorageFormat.ReaderSettings.IgnoreProcessingInstructions = true;
		}
		public XmlStorageFormat(MisaViaStorage storage) : base(storage)
		{
		}

		/// <summary>
		/// The root opened in SaveCommonParametersDuringExport stays open until AddEndMisaViaTag
		/// closes it. An empty collection writes no element.
		/// </summary>
		protected override void SaveToStream(Stream stream)
		{
			using (XmlWriter xmlWriter = XmlWriter.Create(stream, XmlStorageFormat.WriterSettings))
			{
				this.SaveCommonParametersDuringExport(xmlWriter);
				if (Appointments.Count > 0)
				{
					xmlWriter.WriteStartElement("Appointments");
					foreach (Appointment current in Appointments)
					{
						current.ToXml(xmlWriter);
					}
					xmlWriter.WriteEndElement();
				}
				AddEndMisaViaTag(xmlWriter);
			}
		}

		protected override void LoadFromStream(Stream stream)
		{
			using (XmlReader xmlReader = XmlReader.Create(stream, XmlStorageFormat.ReaderSettings))
			{
				// The first node must be the MisaVia element, so input that begins with an XML
				// declaration is rejected. The writer settings omit the declaration.
				if (!xmlReader.Read() || xmlReader.Name != "MisaVia")
				{
					throw new ApplicationException(C1.Win.MisaVia.Localization.Strings.MisaVia.Exceptions.Item("XmlImportError", Storage.Info.CultureInfo));
				}
				// Disposing each subtree reader leaves the outer reader on that element's end tag,
				// so the next Read reaches the following sibling. Unknown names are skipped, and
				// the loop ends at the root's end tag.
				while (xmlReader.Read() && xmlReader.NodeType == XmlNodeType.Element)
				{
					using (XmlReader subReader = xmlReader.ReadSubtree())
					{
						string name = xmlReader.Name;
						switch (name)
						{
						case "Categories":
							restoreCommonObjects<Category>(subReader, Categories);
							break;
						case "Labels":
							restoreCommonObjects<Label>(subReader, Labels);
							break;
						case "Resources":
							restoreCommonObjects<Resource>(subReader, Resources);
							break;
						case "Statuses":
							restoreCommonObjects<Status>(subReader, this.Statuses);
							break;
						case "Contacts":
							restoreCommonObjects<Contact>(subReader, this.Contacts);
							break;
						case "Owners":
							restoreCommonObjects<Contact>(subReader, this.Owners);
							break;
						case "Appointments":
							this.ReadAppointments(subReader);
							break;
						}
					}
				}
			}
		}

		private void restoreCommonObjects<T>(XmlReader reader, List<T> list) where T : BaseObject, new()
		{
			// This first Read moves onto the container element. Each child after it becomes a new
			// T, is filled from its own subtree, and is appended in document order without
			// clearing existing items.
			reader.Read();
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				using (XmlReader xmlReader = reader.ReadSubtree())
				{
					T t = Activator.CreateInstance<T>();
					((BasePersistableObject)t).FromXml(xmlReader);
					list.Add(t);
				}
			}
		}

		private void ReadAppointments(XmlReader reader)
		{
			reader.Read();
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				using (XmlReader xmlReader = reader.ReadSubtree())
				{
					Appointment appointment = new Appointment();
					// The parent collection is assigned before FromXml runs.
					appointment.ParentCollection = Storage.AppointmentStorage.Appointments;
					appointment.FromXml(xmlReader);
					Appointments.Add(appointment);
				}
			}
		}

		private void SaveCommonParametersDuringExport(XmlWriter writer)
		{
			writer.WriteStartElement("MisaVia");
			// The version attribute holds the full name of the assembly that defines this class.
			writer.WriteAttributeString("version", this.GetType().Assembly.FullName);
			if (Categories.Count > 0)
			{
				writer.WriteStartElement("Categories");
				foreach (Category current in Categories)
				{
					current.ToXml(writer);
				}
				writer.WriteEndElement();
			}
			if (Labels.Count > 0)
			{
				writer.WriteStartElement("Labels");
				foreach (Label current2 in Labels)
				{
					current2.ToXml(writer);
				}
				writer.WriteEndElement();
			}
			if (Resources.Count > 0)
			{
				writer.WriteStartElement("Resources");
				foreach (Resource current3 in Resources)
				{
					current3.ToXml(writer);
				}
				writer.WriteEndElement();
			}
			if (this.Statuses.Count > 0)
			{
				writer.WriteStartElement("Statuses");
				foreach (Status current4 in this.Statuses)
				{
					current4.ToXml(writer);
				}
				writer.WriteEndElement();
			}
			if (this.Contacts.Count > 0)
			{
				writer.WriteStartElement("Contacts");
				foreach (Contact current5 in this.Contacts)
				{
					current5.ToXml(writer);
				}
				writer.WriteEndElement();
			}
			if (this.Owners.Count > 0)
			{
				writer.WriteStartElement("Owners");
				foreach (Contact current6 in this.Owners)
				{
					current6.ToXml(writer);
				}
				writer.WriteEndElement();
			}
		}

		private static void AddEndMisaViaTag(XmlWriter writer)
		{
			writer.WriteEndElement();
			writer.Flush();
		}
	}
}

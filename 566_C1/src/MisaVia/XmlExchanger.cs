/*
 * Serializes the exchanger's categories, labels, resources, statuses, contacts, owners and
 * appointments to XML and reads them back. Export writes one MisaVia root element carrying the
 * assembly's full name as a version attribute, then one wrapper element per non-empty list with
 * appointments last, and WriteFooter closes the root. Import requires the first node to be that
 * root, then passes each child element's subtree to ReadCollection or ReadAppointmentCollection
 * according to its name. Each of those creates one object per item element and lets it read its
 * own subtree. The static reader and writer settings are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Reflection;
using C1.Silverlight.Schedule.Resources;

namespace C1.MisaVia
{
	/// <summary>
	/// Exchanges data in XML format.
	/// </summary>
	class XmlExchanger : MisaViaExchanger
	{
		#region Static constructor

		internal static XmlWriterSettings _writerSettings = new XmlWriterSettings();
		internal static XmlReaderSettings _readerSettings = new XmlReaderSettings();

		static XmlExchanger()
		{
			// Omits the declaration so the output starts directly with the MisaVia element.
			_writerSettings.OmitXmlDeclaration = true;
			// Skipping whitespace, comments and processing instructions keeps the import loops,
			// which stop at the first non-element node, from ending early on indented or commented
			// input.
			_readerSettings.IgnoreWhitespace = true;
			_readerSettings.IgnoreComments = true;
			_readerSettings.IgnoreProcessingInstructions = true;
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Reads the text value of the current element.
		/// </summary>
		/// <param name="reader">XmlReader positioned on the element.</param>
		/// <returns>Element text or empty string.</returns>
		public static string ReadStringValue(XmlReader reader)
		{
			// Returns empty when the reader has not started, has reached the end, or is closed or
			// in error.
			if (reader.ReadState != ReadState.Interactive)
				return string.Empty;
			if (reader.NodeType == XmlNodeType.Element)
			{
				// For <Subject>Hi</Subject> the reader moves onto the text node. An empty element,
				// the end of input or an immediate end tag yields empty instead.
				if (reader.IsEmptyElement || !reader.Read() || reader.NodeType == XmlNodeType.EndElement)
					return string.Empty;
			}
			string value = string.Empty;
			if (reader.NodeType == XmlNodeType.Text)
			{
				value = reader.Value;
				// Advancing past the text leaves the reader on the element's end tag, such as
				// </Subject>, for the caller.
				reader.Read();
			}
			return value;
		}
		#endregion

		#region ctor

		/// <summary>
		///  Creates instance of <see cref="XmlExchanger"/> class.
		/// </summary>
		/// <param name="storage">MisaViaStorage.</param>
		public XmlExchanger(MisaViaStorage storage) : base(storage)
		{

		}
		#endregion

		#region Export/Import data

		/// <summary>
		/// Exports the data to stream.
		/// </summary>
		/// <param name="stream">Data destination stream.</param>
		protected override void ExportInternal(Stream stream)
		{
			using (XmlWriter writer = XmlWriter.Create(stream, _writerSettings))
			{
				WriteHeader(writer);
				if (_appointments.Count > 0)
				{
					writer.WriteStartElement("Appointments");
					foreach (Appointment app in this._appointments)
					{
						app.ToXml(writer);
					}
					writer.WriteEndElement();
				}

				WriteFooter(writer);
			}
		}

		/// <summary>
		/// Imports the data from stream.
		/// </summary>
		/// <param name="stream">Data source stream.</param>
		protected override void ImportInternal(Stream stream)
		{
			using (XmlReader reader = XmlReader.Create(stream, _readerSettings))
			{
				//read xml header
				bool headerok = reader.Read() && reader.Name == "MisaVia";
				// The first node read must be the MisaVia element itself. Export omits the XML
				// declaration, so its own output passes this check.
				if (!headerok) throw new Exception(MisaVia_Exceptions.XmlImportError);
				// Disposing each subtree reader leaves the outer reader on that child's end tag,
				// so the next Read reaches the following sibling. The loop ends at the root's end
				// tag.
				while (reader.Read() && reader.NodeType == XmlNodeType.Element)
				{
					using (XmlReader subreader = reader.ReadSubtree())
					{
						// Children with any other name are skipped whole when their subtree reader
						// is disposed.
						switch (reader.Name)
						{
							case "Categories":
								ReadCollection<Category>(subreader, _categories);
								break;
							case "Labels":
								ReadCollection<Label>(subreader, _labels);
								break;
							case "Resources":
								ReadCollection<Resource>(subreader, _resources);
								break;
							case "Statuses":
								ReadCollection<Status>(subreader, _statuses);
								break;
							case "Contacts":
								ReadCollection<Contact>(subreader, _contacts);
								break;
							case "Owners":
								ReadCollection<Contact>(subreader, _owners);
								break;
							case "Appointments":
								ReadAppointmentCollection(subreader);
								break;
						}
					}
				}

			}
		}

		private void ReadCollection<T>(XmlReader reader, List<T> list) where T : BaseObject, new()
		{
			//Read collection name
			reader.Read();
			// The first Read inside the subtree landed on the collection element. Each further
			// Read reaches the next item element, so an empty collection element adds nothing.
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				// Reading each item through its own subtree keeps FromXml from consuming sibling
				// items.
				using (XmlReader subreader = reader.ReadSubtree())
				{
					T bo = new T();
					bo.FromXml(subreader);
					list.Add(bo);
				}
			}
		}

		private void ReadAppointmentCollection(XmlReader reader)
		{
			//Read collection name
			reader.Read();
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				using (XmlReader subreader = reader.ReadSubtree())
				{
					Appointment app = new Appointment();
					// The appointment is linked to the storage's appointment collection, but it is
					// gathered here in the exchanger's own list.
					app.ParentCollection = this._storage.AppointmentStorage.Appointments;
					app.FromXml(subreader);
					this._appointments.Add(app);
				}
			}
		}

		private void WriteHeader(XmlWriter writer)
		{
			//write xml header
			writer.WriteStartElement("MisaVia");
			// The version attribute holds the assembly's full name. Import never reads it.
			writer.WriteAttributeString("version", this.GetType().GetTypeInfo().Assembly.FullName);
			if (_categories.Count > 0)
			{
				writer.WriteStartElement("Categories");
				foreach (Category category in _categories)
					category.ToXml(writer);
				writer.WriteEndElement();
			}
			if (_labels.Count > 0)
			{
				writer.WriteStartElement("Labels");
				foreach (Label label in _labels)
					label.ToXml(writer);
				writer.WriteEndElement();
			}
			if (_resources.Count > 0)
			{
				writer.WriteStartElement("Resources");
				foreach (Resource resource in _resources)
					resource.ToXml(writer);
				writer.WriteEndElement();
			}
			if (_statuses.Count > 0)
			{
				writer.WriteStartElement("Statuses");
				foreach (Status status in _statuses)
					status.ToXml(writer);
				writer.WriteEndElement();
			}
			if (_contacts.Count > 0)
			{
				writer.WriteStartElement("Contacts");
				foreach (Contact contact in _contacts)
					contact.ToXml(writer);
				writer.WriteEndElement();
			}
			if (_owners.Count > 0)
			{
				writer.WriteStartElement("Owners");
				foreach (Contact contact in _owners)
					contact.ToXml(writer);
				writer.WriteEndElement();
			}
		}

		private static void WriteFooter(XmlWriter writer)
		{
			// Closes the MisaVia root element opened in WriteHeader.
			writer.WriteEndElement();
			writer.Flush();
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Collections;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;
using C1.FenleVel.Export;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// This is handler saving current document to the file
	/// </summary>
	public class ActionHandlerFileSave : ActionHandlerFile
	{
		/// <summary>
		/// Stays null when no provider was given; the public property documents a null provider as
		/// "use the file name extension", so null is a valid state.
		/// </summary>
		ExportProvider _exportProvider;

		/// <summary>
		/// Construct physically saving document action handler
		/// </summary>
		public ActionHandlerFileSave()
		{
		}

		/// <summary>
		/// Construct physically saving document action handler already knowing file name
		/// </summary>
		public ActionHandlerFileSave(string fileName) : base(fileName)
		{
		}

		/// <summary>
		/// Construct physically saving document action handler already knowing file name and export provider
		/// </summary>
		/// <see cref="C1.FenleVel.Export.ExportProviders"/>
		/// <seealso cref="C1.FenleVel.Export.ExportProvider"/>
		public ActionHandlerFileSave(string fileName, ExportProvider exportProvider)
			: this(fileName)
		{
			// Chains to the file-name constructor first, so the file name is set before the
			// provider is stored.
			_exportProvider = exportProvider;
		}

		/// <summary>
		/// Private property that exists only for XML serialization: the provider object is written
		/// as its type name and resolved back on load.
		/// </summary>
		[XmlAttribute("ExportProvider")]
		private string SerializeExportProvider
		{
			get
			{
				// Writes null when no provider is set, so no attribute value is produced for the
				// default case.
				return _exportProvider != null ? _exportProvider.GetType().Name : null;
			}
			set
			{
				// Matches by short type name against the registered providers and takes the first
				// hit; two registered providers of the same short name cannot be told apart.
				foreach (ExportProvider provider in ExportProviders.RegisteredProviders)
				{
					// An unknown or unregistered name matches nothing, which leaves the current
					// provider unchanged instead of clearing it or throwing.
					if (provider.GetType().Name == value)
					{
						_exportProvider = provider;
						// The first match wins, so later providers with the same name are never
						// chosen.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Export provider to use (may be null)
		/// </summary>
		/// <remarks>
		/// If export provider is not supplyed, default export provider (extension) from the file name is used
		/// </remarks>
		/// <see cref="C1.FenleVel.Export.ExportProviders"/>
		/// <seealso cref="C1.FenleVel.Export.ExportProvider"/>
		public ExportProvider ExportProvider
		{
			get
			{
				return _exportProvider;
			}
			set
			{
				_exportProvider = value;
			}
		}
	}

	/// <summary>
	/// This is handler + UI for loading document from file
	/// </summary>
	/// <remarks>
	/// If file name is not supplyed by property the internal logic shows appropriate UI.
	/// </remarks>
	public class ActionHandlerFileOpen : ActionHandlerFile
	{
		/// <summary>
		/// Construct action handler for loading document from file
		/// </summary>
		public ActionHandlerFileOpen()
		{
		}

		/// <summary>
		/// Construct action handler for loading document from file already knowing file name
		/// </summary>
		public ActionHandlerFileOpen(string fileName) : base(fileName)
		{
		}
	}

	/// <summary>
	/// Handler for showing "Page Setup" dialog
	/// </summary>
	public class ActionHandlerPageSetup : ActionHandlerBase
	{
		/// <summary>
		/// Construct action handler for showing "Page Setup" dialog
		/// </summary>
		public ActionHandlerPageSetup()
		{
		}
	}

	/// <summary>
	/// Handles printing current document
	/// </summary>
	/// <remarks>
	/// If printer name is not supplyed, default printing system is shown.
	/// </remarks>
	public class ActionHandlerPrint : ActionHandlerBase
	{
		/// <summary>
		/// Construct a print action handler
		/// </summary>
		public ActionHandlerPrint()
		{
		}

		/// <summary>
		/// Construct a print action handler already knowing printer name
		/// </summary>
		/// <param name="printerName"></param>
		public ActionHandlerPrint(string printerName)
			: this()
		{
			// Stored as given; a null name is later reported as an empty string by PrinterName.
			_printerName = printerName;
		}

		/// <summary>
		/// Printer name
		/// </summary>
		public string PrinterName
		{
			get
			{
				// Never returns null, so callers can test for an empty string alone to mean "no
				// printer chosen".
				return _printerName != null ? _printerName : string.Empty;
			}
			set
			{
				_printerName = value;
			}
		}

		/// <summary>
		/// The field is serialized directly, not the property, so a null name is kept as null and
		/// not written as an empty string.
		/// </summary>
		[XmlAttribute("PrinterName")]
		string _printerName;
	}

	/// <summary>
	/// Handles switchng reflow mode for <see cref="C1.FenleVel.C1PrintPreviewControl"/> control
	/// </summary>
	public class ActionHandlerReflow : ActionHandlerBase
	{
		/// <summary>
		/// Construct action handler for switchng reflow mode for C1.FenleVel.C1PrintPreviewControl"/> control
		/// </summary>
		public ActionHandlerReflow()
		{
		}
	}

	/// <summary>
	/// Action handler for setting page view mode for <see cref="C1.FenleVel.C1PrintPreviewControl"/> control
	/// </summary>
	public class ActionHandlerPageView : ActionHandlerBase
	{
		/// <summary>
		/// Private parameterless constructor: outside code must always give both flags, yet one
		/// still exists for the chained constructor call.
		/// </summary>
		private ActionHandlerPageView()
		{
		}

		/// <summary>
		/// Construct action handler for setting page view mode for C1.FenleVel.C1PrintPreviewControl"/> control
		/// </summary>
		/// <param name="facing">Display two pages side by side (simulates double page spread)</param>
		/// <param name="continuous">Controls wether action scrolls to next page (continuous=false) or displays two or more pages (continuous=true)</param>
		public ActionHandlerPageView(bool facing, bool continuous)
			: this()
		{
			_facing = facing;
			_continuous = continuous;
		}

		/// <summary>
		/// Display two pages side by side (simulates double page spread)
		/// </summary>
		public bool Facing
		{
			get
			{
				return _facing;
			}
			set
			{
				_facing = value;
			}
		}

		/// <summary>
		/// Controls wether action scrolls to next page (continuous=false) or displays two or more pages (continuous=true)
		/// </summary>
		public bool Continuous
		{
			get
			{
				return _continuous;
			}
			set
			{
				_continuous = value;
			}
		}

		/// <summary>
		/// The DefaultValue of false matches the field's default, so an unset flag is left out of
		/// the serialized output.
		/// </summary>
		[XmlAttribute("Facing")]
		[DefaultValue(false)]
		bool _facing;

		[XmlAttribute("Continuous")]
		[DefaultValue(false)]
		bool _continuous;
	}

	/// <summary>
	/// Handler navigating backwards to previous document in the <see cref="C1.FenleVel.DocumentHistory"/>
	/// </summary>
	public class ActionHandlerHistoryPrev : ActionHandlerBase
	{
		/// <summary>
		/// Construct handler navigating 1 document backwards in the document history.
		/// </summary>
		public ActionHandlerHistoryPrev()
		{
		}
	}

	/// <summary>
	/// Handler navigating forwards to next document in the <see cref="C1.FenleVel.DocumentHistory"/>
	/// </summary>
	/// <remarks>
	/// Navigationg is perfomed inside the same <see cref="C1.FenleVel.DocumentHistory"/> only.
	/// </remarks>
	public class ActionHandlerHistoryNext : ActionHandlerBase
	{
		/// <summary>
		/// Construct handler navigating 1 document forwards in the document history.
		/// </summary>
		public ActionHandlerHistoryNext()
		{
		}
	}

	/// <summary>
	/// Represents a collection of <see cref="C1.FenleVel.InputAction"/> objects
	/// </summary>
	public class InputActionCollection : CollectionBase
	{
		/// <summary>
		/// Adds adds an <see cref="C1.FenleVel.InputAction"/> to the collection
		/// </summary>
		/// <param name="inputAction">object to add</param>
		/// <returns>index of the added object</returns>
		public int Add(InputAction inputAction)
		{
			return InnerList.Add(inputAction);
		}

		/// <summary>
		/// Adds adds an <see cref="C1.FenleVel.InputAction"/> to the collection
		/// </summary>
		/// <param name="userAction">User action</param>
		/// <param name="actionHandler">Action handler</param>
		/// <returns>index of the added object</returns>
		/// <seealso cref="C1.FenleVel.InputAction"/>
		/// <seealso cref="C1.FenleVel.UserActionEnum"/>
		/// <seealso cref="C1.FenleVel.ActionHandlerBase"/>
		public int Add(UserActionEnum userAction, ActionHandlerBase actionHandler)
		{
			return Add(new InputAction(userAction, actionHandler));
		}

		/// <summary>
		/// Inserts an <see cref="C1.FenleVel.InputAction"/> to the collection
		/// </summary>
		/// <param name="index">Index of object before which insert new one</param>
		/// <param name="inputAction">Object to insert</param>
		public void Insert(int index, InputAction inputAction)
		{
			InnerList.Insert(index, inputAction);
		}

		/// <summary>
		/// Removes an item from the collection
		/// </summary>
		/// <param name="inputAction">Item to remove</param>
		public void Remove(InputAction inputAction)
		{
			InnerList.Remove(inputAction);
		}

		/// <summary>
		/// Gets index of the item
		/// </summary>
		/// <param name="inputAction">Item to get index for</param>
		/// <returns>index or -1 if not found</returns>
		public int IndexOf(InputAction inputAction)
		{
			return InnerList.IndexOf(inputAction);
		}

		/// <summary>
		/// Gets an item by index
		/// </summary>
		public InputAction this[int index]
		{
			get
			{
				return (InputAction)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Round trips through the document serializer; DecodeFromString is the inverse and returns
		/// null when the string does not deserialize to this collection type.
		/// </summary>
		internal string EncodeToString()
		{
			FenleVel.Serialization.Serializer serializer = C1PrintDocument.CreateSerializerStatic();
			return serializer.Serialize(this, null);
		}

		internal static InputActionCollection DecodeFromString(string s)
		{
			FenleVel.Serialization.Serializer serializer = C1PrintDocument.CreateSerializerStatic();
			// The "as" cast gives null instead of throwing when the string holds some other type.
			return serializer.DeserializeFromString(s, typeof(InputActionCollection)) as InputActionCollection;
		}
	}
}

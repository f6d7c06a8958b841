namespace C1.Win.C1List
{
	using System;
	using System.Windows.Forms;
	using System.IO;
	using System.Reflection;
	using System.Collections.Generic;
	using C1.FenleVelClient;
	using System.Drawing.Printing;

	/// <summary>
	/// This class contains all the logic to connect to our rendering engine and print preview control.
	/// </summary>
	/// <remarks>
	/// All methods and properties of this class are reflected to remove the dependency of this class on FenleVel/TalleRen assemblies.
	/// </remarks>
	internal class ReflectedPreview
	{
		/// <summary>
		/// Supplies the progress text, the preview form class name and the owning grid's preview
		/// settings for every operation.
		/// </summary>
		private PrintInfo info;

		/// <summary>
		/// Constructs the reflected object.
		/// </summary>
		/// <param name="info">
		/// <see cref="PrintInfo"/> object containing all the information required for printing
		/// </param>
		public ReflectedPreview(PrintInfo info)
		{
			this.info = info;
		}

		#region loading assemblies

		/// <summary>
		/// These statics are shared by all instances and filled by Load. Loaded is true only while
		/// both assemblies are set.
		/// </summary>
		private static Assembly aRendering = null;
		private static Assembly aPreview = null;
		private static Type tPreviewControl = null;
		private static Type tPreviewPane = null;
		private static Type tPrintDoc = null;
		private static Type tPrintManager = null;
		private static Type tExportProvider = null;
		private static Type tExportProviders = null;

		/// <summary>
		/// Tells if the report rendering and previewing assemblies have been loaded in.
		/// </summary>
		public static bool Loaded
		{
			get
			{
				return aRendering != null && aPreview != null;
			}
		}
		//helper method to try to load assemblies
		private static Assembly TryLoad(string assemblyName)
		{
			// Tries the exact name first. If that throws, it falls back to a partial-name load. It
			// returns null if both fail, so callers only test for null.
			try
			{
				return Assembly.Load(assemblyName);
			}
			catch
			{
				try
				{
					return Assembly.LoadWithPartialName(assemblyName);
				}
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Loads the report rendering and previewing assemblies.
		/// </summary>
		/// <remarks>
		/// If TalleRen assemblies cannot be loaded, we try loading FenleVel assemblies
		/// </remarks>
		/// <returns>
		/// True, if the assemblies were loaded successfully.
		/// </returns>
		public static bool Load()
		{
			//look for TalleRen
			string aRenderingName = "C1.TalleRen.4";
			string aPreviewName = "C1.Win.TalleRen.4";
			// Returns at once after an earlier successful load, so the assemblies are probed only
			// until they are found.
			if (Loaded)
				return true;

			aRendering = TryLoad(aRenderingName);
			if (aRendering != null)
			{
				aPreview = TryLoad(aPreviewName);
				//verify version
				if (aPreview != null)
				{
					AssemblyName an = aPreview.GetName();
					// Since && binds tighter than ||, the preview assembly is rejected in three
					// cases: its major version is below 2; its minor version is below 6 and its
					// build is below 20143; or its version differs at all from the rendering
					// assembly's.
					if ( an.Version.Major < 2 ||
						 an.Version.Minor < 6 &&
						 an.Version.Build < 20143 ||
						 an.Version.CompareTo(aRendering.GetName().Version) != 0)
						aPreview = null;
				}
				// The two assemblies are accepted only as a pair, so a rendering assembly without
				// an accepted preview assembly is dropped.
				if (aPreview == null)
					aRendering = null;
			}
			//if TalleRen not found, try FenleVel
			if (!Loaded)
			{
				// The second pair is tried only when the first pair was not accepted, and no
				// version check applies to it.
				aRenderingName = "C1.FenleVel.2";
				aPreviewName = "C1.Win.FenleVel.2";
				aRendering = TryLoad(aRenderingName);
				if (aRendering != null)
					aPreview = TryLoad(aPreviewName);
				if (aPreview == null)
					aRendering = null;
			}
			//Assemblies were loaded, try to get misc. types
			if (Loaded)
			{
				// Assembly.GetType(string) returns null for a missing type, so single type fields
				// may stay null while Loaded is true. Preview and Print test the type they need.
				// Any exception resets everything to the unloaded state.
				try
				{
					//get the printer controls
					tPreviewControl = aPreview.GetType("C1.Win.FenleVel.C1PrintPreviewControl");
					tPreviewPane = aPreview.GetType("C1.Win.FenleVel.FenleVelPane");
					tPrintDoc = aRendering.GetType("C1.FenleVel.C1PrintDocument");
					tPrintManager = aRendering.GetType("C1.FenleVel.C1PrintManager");
					tExportProvider = aRendering.GetType("C1.FenleVel.Export.ExportProvider");
					tExportProviders = aRendering.GetType("C1.FenleVel.Export.ExportProviders");
				}
				catch
				{
					aRendering = null;
					aPreview = null;
					tPreviewControl = null;
					tPreviewPane = null;
					tPrintDoc = null;
					tPrintManager = null;
					tExportProvider = null;
					tExportProviders = null;
				}
			}
			if (!Loaded)
			{
				// Nothing records the failure, so the error is shown again on every failed call.
				MessageBox.Show(C1.Win.C1List.Localization.Strings.CouldNotInitializeFenleVel, "C1List", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}
		#endregion

		//creates a new instance of C1PrintDocument
		private static object CreatePrintDoc()
		{
			// If the constructor taking a string throws, the parameterless constructor is used. An
			// exception from that one propagates to the caller.
			object doc = null;
			try
			{
				//try the evaluation constructor
				doc = System.Activator.CreateInstance(tPrintDoc, new object[] { "CgGnAaIBJADOAcoAPABUAGsB" });
			}
			catch
			{
				//if not found, try the normal constructor
				doc = System.Activator.CreateInstance(tPrintDoc);
			}
			return doc;
		}

		//renders the stream content into a rendering document and returns C1PrintDocument instance
		private object Render(Stream data)
		{
			//create PrintDocument
			object doc = CreatePrintDoc();
			// Returns null in these cases: the document is missing, Load(Stream) or Generate is
			// missing, or Load throws. Callers skip the remaining steps on null.
			if (doc == null)
				return null;

			//set status
			info.SetProgressText(Localization.Strings.RenderingDocument);

			//load the data into it
			MethodInfo load = tPrintDoc.GetMethod("Load", new Type[] { typeof(Stream)});
			if (load == null)
				return null;
			try
			{
				//invoke PrintDocument.Load()
				load.Invoke(doc, new object[] { data});
			}
			catch (TargetInvocationException e)
			{
				// Reflection wraps the document's exception, so the inner message is shown when
				// there is one.
				MessageBox.Show(e.InnerException != null ? e.InnerException.Message : e.Message, "C1List", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			//render the document
			MethodInfo generate = tPrintDoc.GetMethod("Generate", new Type[] { });
			if (generate == null)
				return null;
			//add long operation event
			MethodInfo longOp = typeof(ReflectedPreview).GetMethod("_longOpGenerating", BindingFlags.Instance | BindingFlags.NonPublic);
			EventInfo eventInfo = tPrintDoc.GetEvent("LongOperation");
			Delegate handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, longOp);
			eventInfo.AddEventHandler(doc, handler);
			//invoke PrintDocument.Generate()
			generate.Invoke(doc, null);
			eventInfo.RemoveEventHandler(doc, handler);
			return doc;
		}

		//handles C1PrintDocument.LongOperation event
		private void _longOpGenerating(object sender, object e)
		{
			// The event args type is not referenced at compile time, so Complete is read by
			// reflection and unboxed as a double.
			double percent = (double)(e.GetType().GetProperty("Complete").GetValue(e, null));
			info.SetProgressText(string.Format(Localization.Strings.RenderingDocumentComplete, percent));
		}

		//creates a new instance of FenleVelControl
		private object CreatePreviewControl()
		{
			object preview = null;
			try
			{
				//try the evaluation constructor
				preview = Activator.CreateInstance(tPreviewControl, new object[] { "RAFbARwBAwHfACkAWwD4ADUB" });
			}
			catch
			{
				//if not found, try the normal constructor
				preview = Activator.CreateInstance(tPreviewControl);
			}
			return preview;
		}

		//saves to a stream from an instance of C1PrintDocument
		private Stream Save(C1PrintDocument doc)
		{
			// The stream is handed to the caller, holding the saved mixed-model document.
			MemoryStream ms = new MemoryStream();
			//set status
			((C1PrintDocument)doc).LongOperation += new LongOperationEventHandler(_longOpSaving);
			info.SetProgressText(Localization.Strings.PreparingDocument);
			//save
			((C1PrintDocument)doc).Save(ms);
			//clean-up
			((C1PrintDocument)doc).LongOperation -= new LongOperationEventHandler(_longOpSaving);
			// Rewound so that Render's Load reads from the start.
			ms.Position = 0;
			return ms;
		}

		//handles C1PrintDocument.LongOperation of the mixed rendering model object event
		private void _longOpSaving(object sender, LongOperationEventArgs e)
		{
			info.SetProgressText(string.Format(Localization.Strings.PreparingDocumentComplete, e.Complete));
		}

		/// <summary>
		/// Initializes instances of C1PrintDocument and FenleVelControl
		/// and displays the document in it.
		/// </summary>
		/// <param name="doc">An instance of C1PrintDocument in the mixed rendering model(in the context).</param>
		/// <remarks>
		/// Rendering and printing actually happen in this method.
		/// </remarks>
		public void Preview(C1PrintDocument doc)
		{
			// The order matters: save the client document, render it with the loaded assembly,
			// then host the control in the preview form as a modal dialog.
			if (!Loaded || tPreviewControl == null)
				return;
			//save the mixed rendering model document to a stream
			Stream data = this.Save(doc);
			//load the rendering model document from that stream
			object PrintDoc = Render(data);
			if (PrintDoc != null)
			{
				//create a PreviewControl
				object PreviewControl = CreatePreviewControl();
				if (PreviewControl != null)
				{
					// The form is disposed when the dialog closes, and that also disposes the
					// preview control parented to it.
					using (PrintForm preview = (PrintForm)PrintForm.CreateInstanceOfPreviewForm(info.PreviewFormClassName, info._grid))
					{
						//set properties of the PreviewControl
						PropertyInfo prop, prop1;
						prop = tPreviewControl.GetProperty("Dock");
						prop.SetValue(PreviewControl, DockStyle.Fill, null);
						prop = tPreviewControl.GetProperty("Parent");
						prop.SetValue(PreviewControl, preview, null);
						prop = tPreviewControl.GetProperty("Document");
						prop.SetValue(PreviewControl, PrintDoc, null);

						// set the zoom factor
						prop = tPreviewControl.GetProperty("PreviewPane");
						object pane = prop.GetValue(PreviewControl, null);
						prop1 = tPreviewPane.GetProperty("ZoomFactor");
						// The settings keep zoom as a percentage, and the pane takes a factor, so
						// 75 becomes 0.75.
						prop1.SetValue(pane, info._grid.PreviewInfo.ZoomFactor/100, null);
						// show tool bars
						if (!info._grid.PreviewInfo.ToolBars)
						{
							PropertyInfo toolBarsProp = tPreviewControl.GetProperty("ToolBars");
							object oToolbars = toolBarsProp != null? toolBarsProp.GetValue(PreviewControl, null): null;
							if (oToolbars != null)
							{
								Type tTB = oToolbars.GetType();
								// Each name here must exist as a property on the ToolBars object;
								// otherwise GetProperty returns null and the call throws. Only
								// these five toolbars are hidden.
								string[] names = new string[] { "File", "Navigation", "Page", "Text", "Zoom" };
								foreach (string name in names)
								{
									object toolbar = tTB.GetProperty(name).GetValue(oToolbars, null);
									if (toolbar != null)
									{
										toolbar.GetType().GetProperty("Visible").SetValue(toolbar, false, null);
									}
								}
							}
						}
						//clear status
						info.SetProgressText("");
						//show the preview window
						preview.ShowDialog();
					}
				}
			}
		}

		/// <summary>
		/// Initializes an instance of C1PrintDocument and calls the C1PrintManager.Print() method.
		/// </summary>
		/// <param name="doc">An instance of C1PrintDocument in the mixed rendering model(in the context).</param>
		/// <remarks>
		/// Rendering and printing actually happen in this method.
		/// </remarks>
		public void Print(C1PrintDocument doc)
		{
			if (!Loaded || tPrintManager == null)
				return;
			//save the mixed rendering model document to a stream
			Stream data = this.Save(doc);
			//load the rendering model document from that stream
			object PrintDoc = Render(data);
			if (PrintDoc != null)
			{
				//create a print manager
				object printManager = Activator.CreateInstance(tPrintManager);
				if (printManager != null)
				{
					//set the document
					tPrintManager.GetProperty("Document").SetValue(printManager, PrintDoc, null);
					//call print
					MethodInfo printMethod = tPrintManager.GetMethod("Print", new Type[] { typeof(PrinterSettings) });
					if (printMethod != null)
					{
						printMethod.Invoke(printManager, new object[] { null });
					}
				}
			}
			//clear status
			info.SetProgressText("");
		}

		internal void SetExporterDocFromClient( object exporter, C1PrintDocument doc )
		{
			// A null document clears the exporter's document. Otherwise the client document is
			// saved and rendered, and a failed render also leaves the exporter's document null.
			if (doc == null)
			{
				exporter.GetType().GetProperty("Document").SetValue(exporter, null, null);
			}
			else
			{
				Stream data = this.Save( doc );
				exporter.GetType().GetProperty("Document").SetValue(exporter, Render(data), null );
				info.SetProgressText("");
			}
		}

		/// <summary>
		/// Initializes an instance of the exporter and exports the report to the specified output
		/// </summary>
		/// <param name="exporter">The exporter to use.</param>
		/// <param name="filename">An instance of the output/export filename.</param>
		/// <remarks>
		/// Exporting actually happen in this method.
		/// </remarks>
		public void Export(object exporter, string filename)
		{
			Type tExporttype = (exporter as object).GetType();
			// Exports only when a document has been set, for example by SetExporterDocFromClient.
			// The progress text is cleared either way.
			if (tExporttype.GetProperty("Document").GetValue(exporter,null) != null)
			{
				// ShowOptions is turned off before Export(string) is invoked.
				tExporttype.GetProperty("ShowOptions").SetValue(exporter, false,null);
				MethodInfo expMethod = tExporttype.GetMethod("Export", new Type[] { typeof(string) });
				if (expMethod != null)
				{
					expMethod.Invoke(exporter, new object[] { filename });
				}
			}
			info.SetProgressText("");
		}

		/// <summary>
		/// The filter is built on the first ExportFilter() call and kept for the life of the
		/// process.
		/// </summary>
		private static string filter = string.Empty;
		private static List<object> registeredList = null;

		///<summary>
		///Gets a string containing the filter in a form suitable for a SaveFileDialog or OpenFileDialog.
		///</summary>
		///<remarks>
		///Gets a string containing the filter in a form suitable for a SaveFileDialog or OpenFileDialog.
		///Depending upon what all export formats are registered (with ExportProviders) this method returns
		///a variable filter.
		///</remarks>
		///
		public static string ExportFilter()
		{
			if (!Loaded || tExportProviders == null)
				return string.Empty;

			if (filter == string.Empty)
			{
				if (registeredList == null)
				{
					GetExportProviders();
				}
				if (registeredList == null)
					return string.Empty;
				for (int i = 0; i < registeredList.Count; i++)
				{
					// Each provider adds "Name (*.ext)|*.ext". For two providers the result is
					// "Name (*.ext)|*.ext|Other (*.oth)|*.oth", with no trailing bar.
					filter += tExportProvider.GetProperty("FormatName").GetValue(registeredList[i], null) +
						" (*." + 
						tExportProvider.GetProperty("DefaultExtension").GetValue(registeredList[i], null) + 
						")|*." +
						tExportProvider.GetProperty("DefaultExtension").GetValue(registeredList[i], null);
					if (i < registeredList.Count - 1)
						filter += "|";
				}
			}
			return filter;
		}

		///<summary>
		///Gets a string containing the filter in a form suitable for a SaveFileDialog or OpenFileDialog.
		///</summary>
		///<param name="availableProviders"> The export providers to include in the filter </param>
		///<returns> A string containing the filter in a form suitable for a SaveFileDialog or OpenFileDialog
		///containing only the given providers.
		///</returns>
		///<remarks>
		///Gets a string containing the filter in a form suitable for a SaveFileDialog or OpenFileDialog.
		///The filter contains only the formats of the given providers
		///</remarks>
		public static string ExportFilter(List<object> availableProviders)
		{
			if (!Loaded || tExportProviders == null)
				return string.Empty;

			// Unlike ExportFilter(), this result is not cached, and its entries follow the order
			// of the given list.
			string filter = string.Empty;
			for (int i = 0; i < availableProviders.Count; i++)
			{
				filter += tExportProvider.GetProperty("FormatName").GetValue(availableProviders[i], null) +
					" (*." +
					tExportProvider.GetProperty("DefaultExtension").GetValue(availableProviders[i], null) +
					")|*." +
					tExportProvider.GetProperty("DefaultExtension").GetValue(availableProviders[i], null);
				if (i < availableProviders.Count - 1)
					filter += "|";
			}
			return filter;
		}

		///<summary>
		///Gets the registered providers as a list of ExportProvider objects
		///</summary>
		public static List<object> GetExportProviders()
		{
			if (registeredList == null)
			{
				try
				{
					PropertyInfo tRegistered = tExportProviders.GetProperty("RegisteredProviders");
					if (tRegistered != null)
					{
						object oRegistered = tRegistered.GetValue(null, null);
						if (oRegistered != null)
						{
							// Only providers that accept a freshly created print document are
							// kept.
							MethodInfo mCanExportObject = tExportProvider.GetMethod("CanExportObject", new Type[] { typeof(object) });
							object renderingDoc = CreatePrintDoc();
							int count = (int)tExportProviders.GetProperty("Count").GetValue(oRegistered, null);
							registeredList = new List<object>();
							for (int i = 0; i < count; i++)
							{
								object expProvider = tExportProviders.GetProperty("Item", new Type[] { typeof(int) }).GetValue(oRegistered, new object[] { i });
								if ((bool)mCanExportObject.Invoke(expProvider, new object[] { renderingDoc }))
								{
									registeredList.Add(expProvider);
								}
							}

							//Sorting the list by PreferredOrdinal
							registeredList.Sort(delegate(object a, object b)
								{
									int a1 = (int)tExportProvider.GetProperty("PreferredOrdinal").GetValue(a, null);
									int b1 = (int)tExportProvider.GetProperty("PreferredOrdinal").GetValue(b, null);
									return Comparer<int>.Default.Compare(a1, b1);
								});
						}
					}
				}
				catch
				{
					// Any failure leaves the cache null, so the next call tries again.
					registeredList = null;
				}
			}

			return registeredList;
		}

		///<summary>
		///Gets the registered providers as a list of ExportProvider objects 
		///for a given default extension
		///</summary>
		///<param name="formatExt"> Format extension </param>
		///<returns> A list representing registered ExportProviders</returns>
		public static List<object> GetExportProviders(string formatExt)
		{
			if (registeredList == null)
				GetExportProviders();

			try
			{
				List<object> rL = new List<object>();
				for (int index = 0; index < registeredList.Count; index++)
				{
					string defExt = (string)tExportProvider.GetProperty("DefaultExtension").GetValue(registeredList[index], null);
					// A null extension returns every provider. Otherwise the comparison ignores
					// case, so "EXT" matches "ext".
					if (formatExt == null || defExt.ToLower() == formatExt.ToLower())
					{
						rL.Add(registeredList[index]);
					}
				}
				return rL;

			}
			catch
			{
				// Null is returned on any failure, including when no provider list could be built.
				return null;
			}
		}
	}
}

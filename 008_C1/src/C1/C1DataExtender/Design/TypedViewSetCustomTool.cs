using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace C1.C1DataExtender.Design
{
	/// <summary>
	/// Custom tool that returns the generated typed view set source of a project item.
	/// </summary>
	[CLSCompliant(false), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	internal class TypedViewSetCustomTool : IVsSingleFileGenerator, IObjectWithSite {
		#region Custom Tool code

		/// <summary>
		/// Extension reported through GetDefaultExtension for the generated file.
		/// </summary>
		public const string TempPEFileExt = ".zc1tdc";
		public const string GeneratorName = "C1ViewSetGenerator";

		public TypedViewSetCustomTool() {
		}

		#region IVsSingleFileGenerator Members

		/// <summary>
		/// Called to generate typed C1DataViewSet source from TDC file.
		/// </summary>
		/// <param name="wszInputFilePath">The input TDC file path.</param>
		/// <param name="bstrInputFileContents">The contents of the input file if open, otherwise NULL.</param>
		/// <param name="wszDefaultNamespace">Default namespace. This is currently unused.</param>
		/// <param name="pbstrOutputFileContents">The file contents to be returned to the project system.</param>
		/// <param name="pbstrOutputFileContentSize">Size of output. This is set by us to represent the size of the data array. I Believe this is
		/// ignored by the caller.</param>
		/// <param name="pGenerateProgress">Callback for supplying progress information</param>
		public virtual void Generate(string wszInputFilePath, string bstrInputFileContents, string wszDefaultNamespace, out IntPtr pbstrOutputFileContents, out int pbstrOutputFileContentSize, IVsGeneratorProgress pGenerateProgress) {
			string typedViewSetProg = null;

			// The site comes from SetSite. Without a usable site, no text is found and the output
			// is empty.
			IServiceProvider_OLE serviceProvider = _site as IServiceProvider_OLE;
			if (serviceProvider != null) {
				Guid vsHierSvcGuid = new Guid("{00000000-0000-0000-C000-000000000046}");
				Guid guidSvc = DteWrappers.ServiceGuid;
				IntPtr rdt;
				// A non-negative HRESULT means success. The returned pointer carries a reference,
				// which is released once the managed wrapper exists.
				if (serviceProvider.QueryService(ref guidSvc, ref vsHierSvcGuid, out rdt) >= 0 && rdt != IntPtr.Zero) {
					object rdtObj = Marshal.GetObjectForIUnknown(rdt);
					Marshal.Release(rdt);
					if (rdtObj != null) {
						DteWrappers.ProjectItemWrapper docTable = new DteWrappers.ProjectItemWrapper(rdtObj);
						if (docTable.FileCount() > 0) {
							// Project item file names and child items are indexed from 1, so index
							// 1 is the first file and the loop runs from 1 to count.
							string fileName = docTable.GetFileName((short)1);
							if (!StringHelper.IsEmpty(fileName)) {
								string name = NameNormalizer.GetFileName(fileName);
								if (!StringHelper.IsEmpty(name)) {
									DteWrappers.ProjectItemsWrapper enumerator = docTable.ProjectItems();
									for (int i = 1, count = enumerator.Count(); i <= count; i++) {
										DteWrappers.ProjectItemWrapper doc = enumerator.GetItem(i);
										if (doc.FileCount() > 0) {
											string fn = doc.GetFileName((short)1);
											// Child items are matched to the item's file name
											// ignoring case, and the first match wins.
											if (string.Compare(name, fn, true) == 0) {
												typedViewSetProg = DteWrappers.GetFileElementText(doc);
												break; //done
											}
										}
									}
								}
							}
						}
					}
				}
			}

			if (!StringHelper.IsEmpty(typedViewSetProg)) {
				// A UTF-8 StreamWriter writes the encoding preamble first, so the reported size is
				// the byte count including it.
				StreamWriter writer = new StreamWriter(new MemoryStream(), System.Text.Encoding.UTF8);
				writer.Write(typedViewSetProg.ToCharArray());
				writer.Flush();
				writer.BaseStream.Position = 0;
				byte[] buffer = new byte[writer.BaseStream.Length];
				writer.BaseStream.Read(buffer, 0, buffer.Length);
				pbstrOutputFileContentSize = buffer.Length;
				// The buffer is allocated with CoTaskMemAlloc so that the caller can free it;
				// ownership passes to the caller.
				pbstrOutputFileContents = Marshal.AllocCoTaskMem(pbstrOutputFileContentSize);
				Marshal.Copy(buffer, 0, pbstrOutputFileContents, pbstrOutputFileContentSize);
			} else {
				// Missing or empty text yields a null pointer and a size of zero.
				pbstrOutputFileContents = IntPtr.Zero;
				pbstrOutputFileContentSize = 0;
			}
		}

		/// <summary>
		/// Gets the default extension for the generated file. Needed for the custom tool to create other file(s).
		/// </summary>
		/// <returns>The default extension for this file.</returns>
		public virtual string GetDefaultExtension() {
			return TempPEFileExt;
		}

		#endregion

		#region IObjectWithSite Members

		object _site;

		/// <summary>
		/// Sets the site for IObjectWithSite method.
		/// </summary>
		/// <param name="pUnkSite">The site to be set.</param>
		public virtual void SetSite(object pUnkSite) {
			_site = pUnkSite;
		}

		/// <summary>
		/// Gets the site of IObjectWithSite method.
		/// </summary>
		/// <param name="riid">Reference to the interface.</param>
		/// <param name="ppvSite">Site returned.</param>
		public virtual void GetSite(ref Guid riid, object[] ppvSite) {
			if (ppvSite == null) {
				throw new ArgumentNullException("ppvSite");
			}

			if (_site == null) {
				throw new Win32Exception(unchecked((int)0x80004005));
			}

			// GetIUnknownForObject adds a reference, which the finally block releases whether or
			// not QueryInterface succeeds.
			IntPtr pUnknownPointer = Marshal.GetIUnknownForObject(_site);
			IntPtr site = IntPtr.Zero;
			try {
				Marshal.QueryInterface(pUnknownPointer, ref riid, out site);
			} finally {
				if (pUnknownPointer != IntPtr.Zero) {
					Marshal.Release(pUnknownPointer);
				}
			}

			// A zero pointer means the site does not support the requested interface.
			if (site == IntPtr.Zero) {
				throw new Win32Exception(unchecked((int)0x80004002));
			}

			ppvSite[0] = Marshal.GetObjectForIUnknown(site);
			return;
		}

		#endregion

		#endregion
	}
}

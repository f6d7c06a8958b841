using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Reflection;

using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// Contains long-term client cache properies.
	/// </summary>
	[TypeConverter(typeof(C1.Data.Design.GenericExpandableConverter))]
	public class SessionCacheProperties
	{
		/// <summary>
		/// The *Default constants match the field initializers and the DefaultValue attributes
		/// below, so changing one without the others breaks designer default detection.
		/// </summary>
		private const CacheStorageEnum DefaultStorageDefault = CacheStorageEnum.Memory;
		private const bool CompressedDefault = false;
		private const string StoragePathDefault = "";

		private object listener = null;

		private bool compressed = false;
		private CacheStorageEnum defaultStorage = CacheStorageEnum.Memory;
		private string storagePath = "";

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SessionCacheProperties()
		{
		}

		/// <summary>
		/// Calls a public parameterless OnPropertyChange on the listener by reflection, so any
		/// listener type works without a shared interface; a listener without that method is
		/// silently ignored.
		/// </summary>
		private void NotifyListener()
		{
			if (Listener != null)
			{
				MethodInfo method = Listener.GetType().GetMethod("OnPropertyChange");
				if (method != null)
					method.Invoke(Listener, new object[0]);
			}
		}

		/// <summary>
		/// Gets or sets the cache storage used by default in session cache methods.
		/// </summary>
		[DefaultValue(CacheStorageEnum.Memory)]
		[LocalizedDescription("SessionCacheProperties.DefaultStorage", "Gets or sets the cache storage used by default in session cache methods.")]
		public CacheStorageEnum DefaultStorage
		{
			get { return defaultStorage; }
			set
			{
				// Every setter notifies, even when the new value equals the old one.
				defaultStorage = value;
				NotifyListener();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the data in cache should be compressed.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("SessionCacheProperties.Compressed", "Gets or sets a value indicating whether the data in cache should be compressed.")]
		public bool Compressed
		{
			get { return compressed; }
			set
			{
				compressed = value;
				NotifyListener();
			}
		}

		/// <summary>
		/// Gets or sets the path to cache temporary files.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("SessionCacheProperties.StoragePath", "Gets or sets the path to cache temporary files.")]
		public string StoragePath
		{
			get { return storagePath; }
			set
			{
				storagePath = value;
				NotifyListener();
			}
		}

		/// <summary>
		/// Hidden from the designer and from serialization, so the listener is never persisted and
		/// has to be reattached at run time.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Listener
		{
			get { return listener; }
			set { listener = value; }
		}
	}
}

/*
 * Validates licenses for this assembly and adapts Entity Framework collections for data binding.
 * ProviderInfo asks a LicenseChecker for a license and turns the key text into a Choice state held
 * in a LicenseInfo. For types of the executing assembly, it caches the result and reuses it while
 * it is licensed. LicenseTokenAttribute lets assemblies found on the call stack that match listed
 * name and key-token patterns skip that check. DescriptorSetup installs a factory that gives
 * collection-typed properties a CollectionPropertyDescriptor. That descriptor wraps
 * EntityCollection and ObservableCollection values in a C1CollectionView. EntityCollectionSource
 * adapts an EntityCollection into an observable source that reports item and membership changes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Data.Entity.Core.Objects.DataClasses;
using C1;
using C1.LiveLinq;
using C1.LiveLinq.Utils.DataBinding;
using C1.WPF.LiveLinq;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.Metadata;

namespace C1.Util.Licensing
{
	#region cla95
	/// <summary>
	/// Acts as a LicenseProvider: LicenseManager calls GetLicense, which goes through Validate and
	/// so either returns a LicenseInfo or throws a LicenseException.
	/// </summary>
	internal class ProviderInfo : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return ProviderInfo.Validate(type, instance);
		}

		internal static LicenseInfo Validate(Type type, object instance) // client scenarios call this
		{
			return Validate(type, instance, true);
		}

		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog) // client scenarios call this
		{
			return Validate(type, instance, showNagDialog, true);
		}

		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest) // client scenarios call this
		{
			LicenseInfo li = null;
			// A null type counts as not from this assembly, so the cache below is neither read nor
			// written for it.
			bool isC1Assembly = type != null ? (type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName) : false;
			if (isC1Assembly)
			{
				// Only a licensed (Primary) cached result short-circuits; trial and other results
				// are checked again on every call.
				if (_gcLicenseInfo != null)
				{
					if (_gcLicenseInfo.IsLicensed)
					{
						return _gcLicenseInfo;
					}
				}
			}

			// Authorized callers get a Primary license without consulting the checker, and the
			// result is not cached.
			if (LicenseTokenAttribute.IsAuthorizedCaller())
			{
				return new LicenseInfo(type, Choice.Primary);
			}

			LicenseContext context = LicenseManager.CurrentContext;
			string licenseKey = null;
			bool blockExceptions = true;
			// _gcLicenseKey is empty while the checker runs and null afterwards, unless a product
			// key is found below.
			_gcLicenseKey = String.Empty;
			License lic = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, blockExceptions);
			_gcLicenseKey = null;
			if (lic != null)
			{
				licenseKey = lic.LicenseKey;
				// The key prefix picks the state. A product key gives Primary, or throws if it
				// mentions Expired. A trial key gives Primary while active and Secondary once
				// expired. Any other text leaves li null, and that null is returned.
				if (licenseKey.StartsWith("Product License", StringComparison.Ordinal))
				{
					_gcLicenseKey = licenseKey;
					if (licenseKey.Contains("Expired"))
					{
						throw new LicenseException(type);
					}
					li = new LicenseInfo(type, Choice.Primary);
				}
				else if (licenseKey.StartsWith("Trial License", StringComparison.Ordinal))
				{
					if (licenseKey.Contains("Expired"))
					{
						li = new LicenseInfo(type, Choice.Secondary);
					}
					else
					{
						li = new LicenseInfo(type, Choice.Primary);
					}
					// The RemainingTrialDays setter downgrades the status to Secondary when the
					// count is zero or less, even if the key did not say Expired.
					li.RemainingTrialDays = gcLicProvider.GetRemainingDays();
				}
			}
			else
			{
				// A missing license throws here even though the checker was asked to block its own
				// exceptions.
				throw new LicenseException(type);
			}

			if (isC1Assembly)
			{
				_gcLicenseInfo = li;
			}
			return li;
		}

		internal static void _doBreak()
		{
		}

		internal static void Nag(Type type, LicenseInfo li, bool designTime)
		{
			// Throws at design time for a trial, or at any time once the remaining trial days are
			// zero or below.
			if ((designTime && li != null && !li.IsLicensed && li.IsTrial) || li.RemainingTrialDays <= 0)
			{
				throw new LicenseException(li.LicensedType);
			}
		}

		// This version is used by other components to validate.
		internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
		{
			_doBreak();
			// Callers whose assembly lacks the product-info attribute, or whose runtime key lacks
			// the expected prefix, get a Tertiary result without the full check.
			if (!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith("c1v01"))
			{
				return new LicenseInfo(type, Choice.Tertiary);
			}
			return Validate(type, instance);
		}

		// make sure we have a currently valid license info,
		// using the existing one if passed in AND one exists.
		internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, String licenseKey)
		{
			// Falls back to the cached license only when no info was passed and a key was.
			if (licInfo == null && licenseKey != null)
			{
				licInfo = ProviderInfo._gcLicenseInfo;
			}
			return licInfo;
		}

		internal static void ShowAboutBox(object instance)
		{
			if (
				 gcLicProvider.GetC1String() == null
				&& LicenseManager.UsageMode == LicenseUsageMode.Designtime
				)
			{
				// For an instance from another assembly, the nearest base type from a product
				// assembly is found. That assembly's own ProviderInfo.ShowAboutBox is invoked by
				// reflection, so its checker state is used.
				if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
				{
					Type typewithC1Assembly = GetC1Type(instance);
					typewithC1Assembly.Assembly.GetType("C1.Util.Licensing.ProviderInfo")
					.GetMethod("ShowAboutBox", BindingFlags.NonPublic | BindingFlags.Static, null
					, new Type[] { typeof(object) }, null)
					?.Invoke(null, new object[] { instance });
					return;
				}

				if (gcLicProvider.GetC1String() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				{
					// Primes the checker with a license request before showing the box at design
					// time.
					gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
				}
			}
			gcLicProvider.ShowAboutBox(instance);
		}

		private static void ShowAboutBox(Type type, LicenseInfo licInfo)
		{
			// Requires a public parameterless constructor on the type; the new instance is what
			// the about box is shown for.
			object o = (object)type.GetConstructor(
				Type.EmptyTypes).Invoke(new object[] { });
			gcLicProvider.ShowAboutBox(o);
		}

		internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
		{
			ShowAboutBox(type, null);
		}

		internal static Type GetC1Type(object instance)
		{
			Type type = instance.GetType();
			// Walks from the instance's type up through base types, stopping before object, and
			// returns the first one whose assembly qualifies.
			while (type != null && type != typeof(object))
			{
				if (IsC1Assembly(type.Assembly))
				{
					return type;
				}
				type = type.BaseType;
			}
			return null;
		}

		private static bool IsC1Assembly(Assembly asm)
		{
			var attrs = asm.GetCustomAttributes(false);
			foreach (var attr in attrs)
			{
				// Matches by simple type name only, so any attribute named this way qualifies,
				// whatever its namespace.
				if (attr.GetType().Name == "C1ProductInfoAttribute")
				{
					return true;
				}
			}
			return false;
		}

		private static LicenseChecker gcLicProvider = new LicenseChecker();

		private static string _gcLicenseKey = null;

		internal static LicenseInfo _gcLicenseInfo = null;
	}
	#endregion
}

#region cls91
internal class LicenseInfo : License
{
	internal const int TrialPeriodDays = 30;

	public override void Dispose()
	{
	}

	public override string LicenseKey
	{
		get
		{
			return this.LicenseKeyValue;
		}
	}

	private string _licenseKeyValue;

	internal string LicenseKeyValue
	{
		get { return _licenseKeyValue; }
		set { _licenseKeyValue = value; }
	}

	/// <summary>
	/// ValidityDays defaults to int.MaxValue; _remainingTrialDays uses int.MinValue as a
	/// not-yet-computed marker.
	/// </summary>
	internal int ValidityDays = int.MaxValue;

	private int _remainingTrialDays = int.MinValue;

	internal LicenseInfo(Type type, Choice state)
	{
		LicensedType = type;
		Status = state;
	}

	private Choice _status;

	internal Choice Status
	{
		get { return _status; }
		set { _status = value; }
	}

	private Type _licensedType;

	internal Type LicensedType
	{
		get
		{
			return _licensedType;
		}
		set
		{
			_licensedType = value;
		}
	}

	internal int ValidDays
	{
		get
		{
			// Returns -1 when Status holds the default value of Choice, otherwise ValidityDays.
			if (Status != default(Choice))
			{
				return ValidityDays;
			}
			return -1;
		}
	}

	internal bool IsVerified
	{
		get { return _isVerified; }
		set { _isVerified = value; }
	}

	internal bool IsLicensed
	{
		get { return Status == Choice.Primary; }
	}

	internal bool IsTrial
	{
		get { return Status == Choice.Secondary; }
	}
	private bool _isNagged = false;
	private bool _isVerified;

	internal bool IsNagged
	{
		get { return _isNagged; }
		set { _isNagged = value; }
	}

	internal int RemainingTrialDays
	{
		get
		{
			// Computed once from TrialPeriodDays minus ValidDays and then kept, until the setter
			// overwrites it.
			if (_remainingTrialDays == int.MinValue)
			{
				_remainingTrialDays = LicenseInfo.TrialPeriodDays - ValidDays;
			}
			return _remainingTrialDays;
		}

		set
		{
			_remainingTrialDays = value;
			if (_remainingTrialDays <= 0)
			{
				// Zero is stored as -1, so a value of 0 never appears after setting; for example,
				// setting 0 yields -1 with Secondary status.
				if (_remainingTrialDays == 0)
					_remainingTrialDays = -1;
				Status = Choice.Secondary;
			}
		}
	}
}
#endregion

namespace C1.Util.Licensing
{
	#region cla74
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	internal sealed class C1AboutNameAttribute : Attribute
	{
		private string _aboutName;

		public C1AboutNameAttribute(string aboutName)
		{
			_aboutName = aboutName;
		}

		public string AboutName
		{
			get
			{
				return _aboutName;
			}
		}
	}
	#endregion
}

namespace C1.Util.Licensing
{
	#region cla69
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	internal sealed class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;
		private string _productGUID;

		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		public string ProductCode
		{
			get
			{
				return _productCode;
			}
		}

		public string ProductGUID
		{
			get
			{
				return _productGUID;
			}
		}
	}
	#endregion
}

#region cla58
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
internal sealed class LicenseTokenAttribute : Attribute
{
	public LicenseTokenAttribute(params string[] keys)
	{
		// Each attribute instance writes its keys with false into the shared static dictionary.
		// This happens when reflection materializes the attributes, and it overwrites any default
		// entry with the same key.
		foreach (var key in keys)
			AppDomainTestTokens[key] = false;
	}

	static IDictionary<string, bool> AppDomainTestTokens
	{
		get { return _allTokens; }
	}

	internal static bool IsAuthorizedCaller()
	{
		// Defaults are loaded before the attribute keys. Both steps do nothing once
		// _appDomainTestTokens has been set.
		LoadDefaultTokensFromAttribute();
		LoadAppDomainTestLookupKeys();

		// Without token attributes on this assembly the lookup set stays null, so every call
		// returns false and reloads.
		if (_appDomainTestTokens == null || _appDomainTestTokens.Count == 0)
			return false;

		string thisAssemblyQualifiedName = Assembly.GetExecutingAssembly().FullName;
		if (string.IsNullOrEmpty(thisAssemblyQualifiedName))
			return false;

		string thisAssemblyToken = GetAssemblyToken(thisAssemblyQualifiedName);
		if (string.IsNullOrEmpty(thisAssemblyToken))
			return false;

		// Authorization succeeds if any frame on the current call stack, including frames of this
		// assembly, matches a token.
		StackFrame[] stackFrames = new StackTrace().GetFrames();
		if (stackFrames == null || stackFrames.Length == 0)
			return false;

		return stackFrames.Any(stackFrame => IsAppDomainProperlyInitializedForLicense(stackFrame, thisAssemblyQualifiedName, thisAssemblyToken));
	}

	private static readonly List<string> DefKeys = new List<string>
	{
		"FarPoint.Win.Spread;PublicKeyToken=327c3516b1b18457",
		"FarPoint.Win.Spread;PublicKeyToken=a5fa960294d899e7",
		"GrapeCity.Spreadsheet.WinForms;PublicKeyToken=327c3516b1b18457",
		"GrapeCity.Spreadsheet.WinForms;PublicKeyToken=a5fa960294d899e7",
		"GrapeCity.Win.Spread;PublicKeyToken=327c3516b1b18457",
		"GrapeCity.Win.Spread;PublicKeyToken=a5fa960294d899e7",
		"FarPoint.SpreadDesigner;PublicKeyToken=327c3516b1b18457",
		"FarPoint.SpreadDesigner;PublicKeyToken=a5fa960294d899e7",
	};

	private static void LoadDefaultTokensFromAttribute()
	{
		if (_appDomainTestTokens != null)
			return;

		foreach (var key in DefKeys)
			AppDomainTestTokens[key] = true;
	}

	private static void LoadAppDomainTestLookupKeys()
	{
		if (_appDomainTestTokens != null)
			return;

		LicenseTokenAttribute[] attribs = null;
		try
		{
			attribs =
				Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(LicenseTokenAttribute), false) as
					LicenseTokenAttribute[];
		}
		catch { }

		if (attribs == null || attribs.Length == 0)
			return;

		// The dictionary is published only when attributes exist and some keys were loaded. That
		// assignment makes later loads no-ops.
		if (AppDomainTestTokens.Count == 0)
			return;
		_appDomainTestTokens = AppDomainTestTokens;
	}

	static bool IsAppDomainProperlyInitializedForLicense(StackFrame stackFrame, string thisAssemblyQName, string thisAssemblyToken)
	{
		string stackFrameAssemblyQualifiedName = GetStackFrameAssemblyQualifiedName(stackFrame);
		if (string.IsNullOrEmpty(stackFrameAssemblyQualifiedName))
			return false;

		string stackFrameAssemblyToken = GetAssemblyToken(stackFrameAssemblyQualifiedName);
		if (string.IsNullOrEmpty(stackFrameAssemblyToken))
			return false;

		// To bypass License validation for this(current) Assembly itself, since we'll do License validation for this assembly explicitly somewhere else.
		bool isThisAssembly = string.Equals(stackFrameAssemblyQualifiedName, thisAssemblyQName)
			&& string.Equals(stackFrameAssemblyToken, thisAssemblyToken);

		return _appDomainTestTokens.Any(token => MatchToken(token.Key, stackFrameAssemblyQualifiedName, isThisAssembly, token.Value));
	}

	static string GetStackFrameAssemblyQualifiedName(StackFrame stackFrame)
	{
		try
		{
			MethodBase method = stackFrame.GetMethod();
			if (method == null)
				return null;

			Type methodType = method.ReflectedType;
			if (methodType == null)
				return null;

			Assembly methodAssembly = methodType.Assembly;
			if (methodAssembly == null)
				return null;

			return methodAssembly.FullName;
		}
		catch { }

		return null;
	}

	static string GetAssemblyToken(string key)
	{
		int pos = key.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
		return pos == -1 ? null : key.Substring(pos);
	}

	static bool MatchToken(string key, string assemblyFullName, bool isThisAssembly, bool matchToken)
	{
		// Frames of this assembly can match only keys flagged true, which are the defaults from
		// DefKeys.
		if (isThisAssembly && !matchToken)
			return false;

		var tokens = key?.Split(';');
		if (tokens == null || tokens.Length == 0)
			return false;

		int matchPos = 0;
		foreach (string token in tokens)
		{
			matchPos = assemblyFullName.IndexOf(token, matchPos, StringComparison.OrdinalIgnoreCase);
			if (matchPos == -1)
				break;
			matchPos += token.Length;
		}

		return matchPos >= 0;
	}

	static IDictionary<string, bool> _appDomainTestTokens = null;

	static readonly IDictionary<string, bool> _allTokens = new Dictionary<string, bool>();
}
#endregion cla58

#region cla53
internal static class DescriptorSetup
{
	internal static void RegisterPropertyDescriptorFactory()
	{
		PropertyDescriptorExtensions.DelegatePrepareForExposion =
			property =>
			{
				// Properties declared on EntityObject itself and entity-reference properties get
				// null, so they are exposed without a replacement.
				if (property.ComponentType == typeof(EntityObject) || // avoid all EntityObject properties performance problems
					typeof(EntityReference).IsAssignableFrom(property.PropertyType))
					return null;

				// Collection-typed properties get a CollectionPropertyDescriptor closed over their
				// element type, with the original descriptor passed to its constructor.
				if (property.PropertyType.IsOfGenericType(typeof(ICollection<>)) ||
					property.PropertyType.IsOfGenericType(typeof(EntityCollection<>)) ||
					property.PropertyType.IsOfGenericType(typeof(ObservableCollection<>)))
					return typeof(CollectionPropertyDescriptor<>).MakeGenericType(property.PropertyType.GetSequenceElementType()).CreateInstance<PropertyDescriptor>(new object[] { property });

				return null;
			};
	}
}
#endregion cla53

#region cla54
internal class CollectionPropertyDescriptor<T> : PropertyDescriptorDecorator, ICollectionDescriptor, PropertyDescriptorExtensions.IPreparedForExposion, IElementTypeProvider
	where T : class
{
	public Type ElementType
	{
		get { return typeof(T); }
	}

	/// <summary>
	/// Keeps the wrapped property's name, component type and read-only flag, but reports
	/// IBindingList as the property type.
	/// </summary>
	public CollectionPropertyDescriptor(PropertyDescriptor property)
		: base(property.Name, property, property.ComponentType, typeof(IBindingList), property.IsReadOnly)
	{
	}

	protected override object GetValueCore(object component)
	{
		var value = base.GetValueCore(component);

		// Each read builds a new view: an EntityCollection goes through EntityCollectionSource,
		// and an ObservableCollection through IndexedObservableCollection. Any other value is
		// returned unchanged.
		var entityCollection = value as EntityCollection<T>;
		if (entityCollection != null)
			return new C1CollectionView<T>(new EntityCollectionSource<T>(entityCollection), null);

		var observableCollection = value as ObservableCollection<T>;
		if (observableCollection != null)
			return new C1CollectionView<T>(new IndexedObservableCollection<T>(observableCollection), null);

		return value;
	}
}
#endregion cla54

#region cla57
internal class EntityCollectionSource<T> : IObservableSource<T>
		where T : class
{
	EntityCollection<T> collection;
	PropertyChangeListener<T> itemListener;
	EventWeakListenerManager weakManager = new EventWeakListenerManager();

	public EntityCollectionSource(EntityCollection<T> collection)
	{
		Argument.NotNull(collection, "collection");

		this.collection = collection;

		// Tracking item properties. Source should change if any of them also changes.
		itemListener = PropertyChangeListener<T>.CreateDefault();
		// Every item property change is raised as an Updated change for that item.
		itemListener.PropertyChanged += (s, e) => RaiseChanged((T)s, SourceChangeType.Updated);

		// Subscribes to AssociationChanged through the weak listener manager, converting between
		// the generic handler and CollectionChangeEventHandler.
		weakManager.StartListening(
			collection,
			(c, h) => c.AssociationChanged += h,
			(c, h) => c.AssociationChanged -= h,
			(EventHandler<CollectionChangeEventArgs>)HandleCollectionChange,
			(EventHandler<CollectionChangeEventArgs> h) => new CollectionChangeEventHandler((s, e) => h(s, e)));

		// If the source has already loaded, we might not get change notifications.
		if (collection.IsLoaded)
			RemoveAndReAddAllItems();
	}

	void HandleCollectionChange(object s, CollectionChangeEventArgs e)
	{
		T item;
		switch (e.Action)
		{
			case CollectionChangeAction.Add:
				item = (T)e.Element;

				// Null elements are not listened to, but their Added or Removed change is still
				// raised.
				if (item != null)
					itemListener.StartListening(item);

				RaiseChanged(item, SourceChangeType.Added);
				break;
			case CollectionChangeAction.Remove:
				item = (T)e.Element;

				if (item != null)
					itemListener.StopListening(item);

				RaiseChanged(item, SourceChangeType.Removed);
				break;
			// Any other action, such as Refresh, rebuilds listening for all items and raises
			// Reset.
			default:
				RemoveAndReAddAllItems();
				break;
		}
	}

	void RemoveAndReAddAllItems()
	{
		// Listening is cleared first so re-added items are not tracked twice.
		itemListener.Clear();

		foreach (T item in collection)
			itemListener.StartListening(item);

		RaiseChanged(default(T), SourceChangeType.Reset);
	}

	/* IObservableSource<> implementation */

	public event EventHandler<SourceChangeEventArgs<T>> Changed;

	void RaiseChanged(T item, SourceChangeType type)
	{
		var changed = Changed;

		if (changed != null)
			changed(this, new SourceChangeEventArgs<T>(item, type, -1));
	}

	public void EnableItemOrdinals()
	{
	}

	public bool SupportsItemOrdinals
	{
		get { return false; }
	}

	public bool IsDeletedStateAvailable
	{
		get { return true; }
	}

	public Func<T> CreateNew
	{
		get { return null; }
	}

	/* IEnumerable<> implementation */

	public IEnumerator<T> GetEnumerator()
	{
		return collection.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/* ICollection<> implementation */

	public void Add(T item)
	{
		collection.Add(item);
	}

	public void Clear()
	{
		collection.Clear();
	}

	public bool Contains(T item)
	{
		return collection.Contains(item);
	}

	public void CopyTo(T[] array, int arrayIndex)
	{
		collection.CopyTo(array, arrayIndex);
	}

	public int Count
	{
		get { return collection.Count; }
	}

	public bool IsReadOnly
	{
		get { return false; }
	}

	public bool Remove(T item)
	{
		return collection.Remove(item);
	}
}
#endregion cla57

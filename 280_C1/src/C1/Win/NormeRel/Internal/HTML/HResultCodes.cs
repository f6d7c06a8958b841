/*
 * Gathers named int constants for comparison with results returned by COM calls. The class has no
 * behavior beyond these values, and several names share one value.
 */
namespace C1.Win.NormeRel.Internal.HTML
{
	/// <summary>
	/// All members are const, so callers read them through the type name and never need an
	/// instance.
	/// </summary>
	internal sealed class HResultCodes
	{
		/// <summary>
		/// Ok, Zero and Empty all equal 0, so a value test cannot tell which of these names was
		/// meant.
		/// </summary>
		public const int Ok = 0;
		public const int Zero = 0;
		public const int One = 1;
		public const int ErrorUnexpected = -2147483638;
		public const int ErrorInvalidArgument = -2147024890;
		public const int ErrorNotImplemented = -2147467263;
		public const int ErrorNoInterface = -2147467262;
		public const int ErrorPointer = -2147467261;
		public const int ErrorAbort = -2147467260;
		public const int ErrorFailure = -2147467259;
		public const int ErrorOutOfMemory = -2147024882;
		public const int ErrorAccessDenied = -2147024891;
		public const int ErrorUnexpectedCall = -2147418113;
		public const int FlagBit12 = 4096;
		public const int ErrorInvalidIndex = -2147024809;
		public const int Empty = 0;
		public const int TwoValue = 2;
		public const int FiveValue = 5;
		public const int Value122 = 122;
		public const int StillActive = 259;
		/// <summary>
		/// ErrorClassNotRegisteredAlt holds this same value, so the two names compare equal.
		/// </summary>
		public const int ErrorClassNotRegistered = -2147221504;
		public const int ErrorUnknownInterface = -2147221249;
		public const int FlagMarkerW = 262144;
		public const int FlagMarkerX = 262399;
		/// <summary>
		/// ErrorNoClassAlias holds this same value, so a switch statement cannot use both as
		/// separate case labels.
		/// </summary>
		public const int ErrorNoClass = -2147221248;
		public const int ErrorNoClassAlias = -2147221248;
		public const int ErrorNoAggregation = -2147221247;
		public const int ErrorClassNotAvailable = -2147221246;
		public const int ErrorNoLicense = -2147221245;
		public const int ErrorLicenseExpired = -2147221244;
		public const int ErrorServerNotRunning = -2147221120;
		public const int FlagMarkerAF = 262528;
		public const int FlagMarkerAG = 262529;
		public const int FlagMarkerAH = 262530;
		public const int ErrorInvalidState = -2147221400;
		public const int ErrorClassNotRegisteredAlt = -2147221504;
		public const int ErrorBadRegistration = -2147221503;
		public const int ErrorRegistrationConflict = -2147221502;
		public const int ErrorStorageMissing = -2147221501;
		public const int ErrorStreamMissing = -2147221500;
		public const int ErrorPropertyMissing = -2147221499;
		public const int ErrorMethodMissing = -2147221498;
		public const int ErrorEventMissing = -2147221497;
		public const int ErrorTypeMissing = -2147221496;
		public const int ErrorMemberMissing = -2147221495;
		public const int ErrorModuleMissing = -2147221494;
		public const int ErrorSchemaMissing = -2147221493;
		public const int ErrorHandleMissing = -2147221492;
		public const int ErrorResourceMissing = -2147221491;
		public const int ErrorAssemblyMissing = -2147221490;
		public const int ErrorContextMissing = -2147221489;
		public const int ErrorSessionMissing = -2147221488;
		public const int ErrorDomainMissing = -2147221487;
		public const int ErrorConnectionMissing = -2147221486;
		public const int ErrorUnclassified = -2147417847;
		
		/// <summary>
		/// The public constructor allows instances, but an instance exposes nothing, because const
		/// members belong to the type.
		/// </summary>
		public HResultCodes() { }
	}
}

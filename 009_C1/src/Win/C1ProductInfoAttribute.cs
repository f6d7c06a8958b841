namespace C1.Win
{ 
	/// <summary>
	/// This assemblyLevel attribute is used for providing product code, product GUID.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class C1ProductInfoAttribute : System.Attribute
	{
		/// <summary>
		/// Constructor with productCode, productGUID 
		/// </summary>
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			// Null product code or GUID strings are stored as given, without any check.
			_productCode = productCode;
			_productGUID = productGUID;
		}

		/// <summary>
		/// Constructor with productCode, productGUID, alwaysDesignTime
		/// </summary>
		public C1ProductInfoAttribute(string productCode, string productGUID, bool alwaysDesignTime) :
			this(productCode, productGUID)
		{
			// The chained constructor runs first, so both strings are already set when the flag is
			// assigned. The two-argument form leaves the flag false.
			_alwaysDesignTime = alwaysDesignTime;
		}

		/// <summary>
		/// Gets the value of ProductCode property.
		/// </summary>
		internal string ProductCode
		{
			get { return _productCode; }
		}

		/// <summary>
		/// Gets the value of AlwaysDesignTime property.
		/// </summary>
		internal bool AlwaysDesignTime
		{
			get { return _alwaysDesignTime; }
		}

		string _productCode;	//private field for ProductCode property
		string _productGUID;	//private field for ProductGUID property
		bool _alwaysDesignTime;	//private field for AlwaysDesignTime property. default value is false.
	}
}

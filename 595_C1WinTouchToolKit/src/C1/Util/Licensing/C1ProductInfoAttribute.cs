using System;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Attribute defined to specify the information of a C1 product. You can use this attribute to specify multiple C1 products.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	internal class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;
		private string _productGUID;
		private bool _primary;

		/// <summary>
		/// Initializes an instance of <see cref="C1ProductInfoAttribute" /> class with the specified product code and corresponding GUID.
		/// </summary>
		/// <param name="productCode">The product code of the C1 product.</param>
		/// <param name="productGUID">The GUID the C1 product.</param>
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			this._productCode = productCode;
			this._productGUID = productGUID;
		}

		/// <summary>
		/// Gets the product Code.
		/// </summary>
		public string ProductCode
		{
			get
			{
				return _productCode;
			}
		}

		/// <summary>
		/// Gets the GUID corresponding to the product code.
		/// </summary>
		public string ProductGUID
		{
			get
			{
				return _productGUID;
			}
		}

		/// <summary>
		/// Gets the indication whether the product is the primary one.
		/// </summary>
		public bool Primary
		{
			get
			{
				return _primary;
			}
		}

		/// <summary>
		/// Initializes an instance of <see cref="C1ProductInfoAttribute" /> class with the specified product code, corresponding GUID and exposes an output Boolean which indiactes whether this is a primary product.
		/// </summary>
		/// <param name="productCode">The product code of the C1 product.</param>
		/// <param name="productGUID">The GUID the C1 product.</param>
		/// <param name="primary">The output flag indicates whether the product is the primary one.</param>
		public C1ProductInfoAttribute(string productCode, string productGUID, bool primary)
		{
			this._productCode = productCode;
			this._productGUID = productGUID;
			this._primary = primary;
		}

		/// <summary>
		/// Get C1ProductInfoAttribute array from specified type's assembly.
		/// </summary>
		/// <param name="type">The type contains attributes. Null if you want to get C1ProductInfoAttribute array from executing type's assembly.</param>
		public static C1ProductInfoAttribute[] GetProductInfoAttributes(Type type)
		{
			C1ProductInfoAttribute[] attrs = null;
			// A null type reads the attributes of this assembly itself.
			var asm = type == null ? System.Reflection.Assembly.GetExecutingAssembly() : type.Assembly;
			if (asm == System.Reflection.Assembly.GetExecutingAssembly())
			{
				// In the same assembly the attribute type matches directly, so a plain cast of the
				// result is enough.
				attrs = asm.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];//LocalAssembly
			}
			else
			{
				// Another assembly may carry its own copy of this attribute type under the same
				// full name; such instances are not of this type, so their values are copied
				// through reflection.
				Type targetType = asm.GetType(typeof(C1ProductInfoAttribute).FullName, false);
				if (targetType == null)
				{
					// With no local copy of the type, any attributes found are of this very type
					// and cast directly.
					attrs = asm.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
				}
				else
				{
					// Copying is done only when the other assembly has the same public key token
					// as this one; otherwise the result stays null.
					if (Convert.ToBase64String(asm.GetName().GetPublicKeyToken())
						== Convert.ToBase64String(System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()))
					{
						var attributes = asm.GetCustomAttributes(targetType, false) as Attribute[];
						if (attributes != null && attributes.Length > 0)
						{
							try
							{
								attrs = new C1ProductInfoAttribute[attributes.Length];
								attrs.Initialize();
								for (int i = 0; i < attrs.Length; i++)
								{
									var pc = targetType.GetProperty("ProductCode").GetValue(attributes[i], null) as string;
									var pg = targetType.GetProperty("ProductGUID").GetValue(attributes[i], null) as string;
									// An entry whose code or GUID is not a string stays null in
									// the returned array.
									if (pc != null && pg != null)
									{
										var primary = (bool)targetType.GetProperty("Primary").GetValue(attributes[i], null);
										attrs[i] = new C1ProductInfoAttribute(pc, pg, primary);
									}
								}
							}
							catch
							{

							}
						}

					}
				}
			}

			// Null when no attributes were read, for instance with a different key token.
			return attrs;
		}

		/// <summary>
		/// Get the primary C1ProductInfoAttribute from specified type's assembly.
		/// </summary>
		/// <param name="type">The type must contain C1ProductInfoAttribute instance.</param>
		public static C1ProductInfoAttribute GetPrimary(Type type)
		{
			// Returns null when the assembly has no primary entry.
			return GetPrimary(GetProductInfoAttributes(type));
		}

		/// <summary>
		/// Get the primary C1ProductInfoAttribute from specified array.
		/// </summary>
		/// <param name="cpis">C1ProductInfoAttribute array.</param>
		public static C1ProductInfoAttribute GetPrimary(C1ProductInfoAttribute[] cpis)
		{
			C1ProductInfoAttribute cpi = null;
			if (cpis != null && cpis.Length > 0)
			{
				foreach (C1ProductInfoAttribute c in cpis)
				{
					// The first entry marked primary wins; a null array element would throw here.
					if (c.Primary)
					{
						cpi = c;
						break;
					}
				}
			}

			return cpi;
		}
	}
}

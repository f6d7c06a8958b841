/*
 * Holds plain settable product data. The two codes go to the native license check, and the Guid
 * string names the registry keys, the per-user trial data and the once-per-product dialog record.
 */
namespace GrapeCity.Silverlight.License
{
    using System;

    /// <summary>
    /// ライセンスの生成、製品毎のライセンスダイアログの表示に必要な情報を保持します。
    /// </summary>
    internal class ProductInfo
    {
        public UInt16 VendorCode
        {
            get;
            set;
        }

        public UInt16 PackageCode
        {
            get;
            set;
        }

        public string Guid
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public ProductInfo()
        {
        }
    }
}

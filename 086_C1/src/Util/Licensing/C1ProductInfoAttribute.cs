/*
 * Carries a product code, a GUID and a primary flag as an attribute on assemblies or classes,
 * several per target and not inherited. GetProductInfoAttributes finds the assembly that defines a
 * given type and reads all such attributes from it. Where that assembly defines its own type with
 * the same full name, it reads that type's properties through reflection and copies them into
 * instances of this class. GetPrimary then picks the first entry flagged primary, so callers can
 * ask for the primary product of a type's assembly in one call.
 */
using System;
namespace C1.Util.Licensing
{
    [AttributeUsageAttribute(
    AttributeTargets.Assembly | AttributeTargets.Class,
    AllowMultiple = true,
    Inherited = false)]
    internal class C1ProductInfoAttribute : Attribute
    {
        private string _productCode;
        private string _productGUID;
        /// <summary>
        /// Set only by the three-argument constructor, otherwise false, so instances built with two
        /// arguments are never picked by GetPrimary.
        /// </summary>
        private bool _primary;

        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }

        public string ProductCode
        {
            get { return _productCode;}
        }

        public string ProductGUID
        {
            get { return _productGUID;}
        }

        public bool Primary
        {
            get { return _primary; }
        }


        public C1ProductInfoAttribute(string productCode, string productGUID, bool primary)
        {
            _productCode = productCode;
            _productGUID = productGUID;
            _primary = primary;
        }


        public static C1ProductInfoAttribute[] GetProductInfoAttributes(Type type)
        {
            /* Gets all C1ProductInfoAttribute instances of the assembly
             * that defines the given type.
             */
            C1ProductInfoAttribute[] cpis = null;
            // A null type falls back to the assembly holding this code.
            var assem = (type == null) ? 
                System.Reflection.Assembly.GetExecutingAssembly() : type.Assembly;

            // first check whether it is this assembly
            if (assem == System.Reflection.Assembly.GetExecutingAssembly())
            {
                // Here the attribute type is this very class, so the returned objects cast to it
                // directly.
                cpis = assem.GetCustomAttributes(
                       typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];
            }
            else
            {
                // Another assembly may define its own type under the same full name, and its
                // attributes are then instances of that type, which cannot be cast to this one.
                var cpiDeletePublicKey = assem.GetType(
                        "C1.Util.Licensing.C1ProductInfoAttribute", false); 
                    
                // With no such type in that assembly, any matching attributes are of this class
                // and are read directly.
                if (cpiDeletePublicKey == null)
                {
                    // the assembly doesn't define its own attribute type
                    cpis = assem.GetCustomAttributes(
                        typeof(C1ProductInfoAttribute), false) as C1ProductInfoAttribute[];                    
                }
                else if (Convert.ToBase64String(assem.GetName().GetPublicKeyToken()) ==
                    Convert.ToBase64String(
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()))
                {                   
                    // same public key token: read its own attribute type through reflection
                    var attribas = assem.GetCustomAttributes(
                        cpiDeletePublicKey, false) as Attribute[];
                    // Only assemblies whose public key token matches this one reach this point;
                    // for any other, cpis stays null, as it does when no attributes are found.
                    if (attribas != null && attribas.Length > 0)
                    {
                        // Any reflection failure, such as a missing property or a Primary value
                        // that is not a bool, ends the loop silently, and the array filled so far
                        // is returned.
                        try
                        {
                            cpis = new C1ProductInfoAttribute[attribas.Length];
                            cpis.Initialize();
                            // Each foreign attribute is rebuilt as an instance of this class by
                            // reading its properties by name, so index i of the result matches
                            // index i of attribas.
                            for (var i = 0; i < cpis.Length; i++)
                            {
                                var para1 = cpiDeletePublicKey.GetProperty(
                                    "ProductCode").GetValue(attribas[i], null) as string;
                                var para2 = cpiDeletePublicKey.GetProperty(
                                    "ProductGUID").GetValue(attribas[i], null) as string;
                                // If either value is not a string, slot i is left null.
                                if (para1 != null && para2 != null)
                                {
                                    bool para3 = (bool)cpiDeletePublicKey.GetProperty(
                                        "Primary").GetValue(attribas[i], null);
                                    cpis[i] = new C1ProductInfoAttribute(para1, para2, para3);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return cpis;
        }

        public static C1ProductInfoAttribute GetPrimary(Type type)
        {
            return GetPrimary(GetProductInfoAttributes(type));
        }

        /// <summary>
        /// Returns the first entry in array order whose Primary is true, and null for a null or
        /// empty array or when no entry is primary.
        /// </summary>
        public static C1ProductInfoAttribute GetPrimary(C1ProductInfoAttribute[] cpis)
        {
            C1ProductInfoAttribute cpi = null;
            if (cpis != null && cpis.Length > 0)
            {
                foreach (var cpi1 in cpis)
                {
                    if (cpi1.Primary)
                    {
                        cpi = cpi1;
                        break;
                    }
                }
            }
            return cpi;
        }
    }
}

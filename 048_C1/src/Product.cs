using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Security.Permissions;
using C1.Util.Licensing;

internal class LicenseValidator
{
    // Set once the licensing ("About" panel) has been handled or defeated,
    // so that the panel is not shown again.
    private static bool _defeatedPanel;

    internal static Runtime_task GetLicense(Type controlType, object control)
    {
        return LicenseValidator.GetLicense(controlType, control, true);
    }

    /// <summary>
    /// This function checks the license and performs the nag screen if it was not satisfied.
    /// </summary>
    /// <param name="controlType">
    /// The control type to verify licensing requirements of.
    /// </param>
    /// <param name="control">
    /// The instance of control type.
    /// </param>
    /// <param name="nagNow">
    /// If unable to validate licensing requirements and this is true, we present "nag" dialog (licensing information screen).
    /// </param>
    /// <returns>
    /// Returns <see cref="Runtime_task"> struct containing <see cref="Licensing_info"> and <see cref="License_status"> receipts.
    /// </returns>
    internal static Runtime_task GetLicense(Type controlType, object control, bool nagNow)
    {
        LicenseContext licenseContext = LicenseManager.CurrentContext;
        bool inDesignMode = IsDesignLicenseContext(licenseContext);

        Runtime_task runtimeTask = inDesignMode ? 
  			CreateLicenseFromContext(controlType, licenseContext) : 
  			FindLicenseFromAssemblies(controlType, licenseContext);

        if (!runtimeTask.IsManagedLicensed)
        {
            // Defeat the nag ("About" panel) on the debug/design
            // environment, to avoid any "C1LicenseException" if the
            // control is instantiated by means other than
            // LicenseManager (e.g. CodeDom produced by WebViewDesigner)
            if (inDesignMode && licenseContext.UsageMode == LicenseUsageMode.Runtime)
            {
                _defeatedPanel = true;
            }

            // Don't display anything when the page is requested from localhost.
            if (!inDesignMode && LicenseValidator.IsWebForm(control))
            {
                _defeatedPanel = true;
                runtimeTask.HasLicenseFile(true);
            }
        }

        // We present the nag panel when we still are unable to validate licensing.
        if (!runtimeTask.IsManagedLicensed && !_defeatedPanel)
        {
            if (nagNow && Environment.UserInteractive)
                try
                {
                    LicenseValidator.ShowAboutForm(controlType, runtimeTask);
                    _defeatedPanel = true;
                }
                catch
                {
                }

            if (!_defeatedPanel)
            {
                runtimeTask.IsLicensed = true;
                _defeatedPanel = true;
            }
        }

        return runtimeTask;
    }

	/// <summary>
	/// Licensing of descendant of a License base class without C1Product attribute.
	/// </summary>
	/// <param name="descendantControlType">
	/// A <see cref="Type"/> that is defined in assembly not carrying C1ProductInfo attribute. 
	/// </param>
	/// <param name="control">
	/// A <see cref="System.Object"/>
	/// </param>
	/// <param name="parentAssembly">
	/// A <see cref="System.Reflection.Assembly"/> that is defining attribute class.
	/// </param>
	/// <param name="licensePacketName">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="Runtime_task"/>
	/// </returns>
    internal static Runtime_task GetLicenseFromAssembly(Type descendantControlType, object control, Assembly parentAssembly, string licensePacketName)
    {
        if (!LicenseValidator.IsLicensed(parentAssembly))
        	return new Runtime_task(descendantControlType, Licensing_status.Virgin);

        Licensing_info lci;
        Assembly assembly;
        Runtime_task result;
        try
        {
            lci = new Licensing_info();
            lci.LicenseKey = licensePacketName;

            assembly = descendantControlType.Assembly;

            object[] attributes = assembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), true);
            foreach (C1ProductInfoAttribute productAttribute in attributes)
            {
                if (productAttribute.ProductCode == lci.ProductCode)
                {
                    result = new Runtime_task(descendantControlType, Licensing_status.Is_licensed, lci);
                    return result;
                }
            }
        }
        catch
        {
        }

        result = new Runtime_task(descendantControlType, Licensing_status.Virgin);
        return result;
    }

    internal static Runtime_task CreateLicenseFromContext(Type controlType, LicenseContext licenseContext)
    {
        Licensing_info currentInfo = Licensing_info.Find(controlType);
        if (currentInfo == null)
        {
			return new Runtime_task(controlType, Licensing_status.Virgin);
        }

        if (currentInfo.Expired)
        {
			return new Runtime_task(controlType, Licensing_status.Expired, currentInfo);
        }

        if (licenseContext != null)
        {
            licenseContext.SetSavedLicenseKey(controlType, currentInfo.LicenseKey);
        }

        return new Runtime_task(controlType, Licensing_status.Is_licensed, currentInfo);
    }

    internal static Runtime_task FindLicenseFromAssemblies(Type controlType, LicenseContext licenseContext)
    {
        // The model of this is simple: we look at the entry assembly
        // and then at the loaded assemblies for a saved license key.
        Assembly entryAssembly = Assembly.GetEntryAssembly();
        string licenseKey = LicenseKeyResolver.ReadLicenseKey(licenseContext, controlType, entryAssembly);
        if (licenseKey == null)
        {
            Assembly[] assembliesList = AppDomain.CurrentDomain.GetAssemblies();

            // Most recently loaded are most interesting.
            Array.Reverse(assembliesList);

            foreach (var assembly in assembliesList)
            {
                if (!(entryAssembly is System.Reflection.Emit.AssemblyBuilder))
                {
                    licenseKey = LicenseKeyResolver.ReadLicenseKey(licenseContext, controlType, assembly);
                    if (licenseKey != null)
                        break;
                }
            }
        }

        if (licenseKey == null)
        {
            return new Runtime_task(controlType, Licensing_status.Virgin);
        }

        try
        {
            var currentInfo = new Licensing_info();
            currentInfo.LicenseKey = licenseKey;
            return new Runtime_task(controlType, Licensing_status.Is_licensed, currentInfo);
        }
        catch
        {
        }

        return new Runtime_task(controlType, Licensing_status.Virgin);
    }

    /// <summary>
    /// Shows the license info panel for the licensed type of the given control.
    /// </summary>
    internal static void ShowAboutDialog(object control)
    {
        Type licensedType = LicenseValidator.FindLicensedType(control);
        if (licensedType != null)
        {
            LicenseValidator.ShowAboutForm(licensedType, null);
        }
    }

    /// <summary>
    /// Shows license info panel.
    /// </summary>
    /// <param name="type">
    /// A control <see cref="Type"/> that is using this specialized panel.
    /// </param>
    /// <param name="runtimeTask">
    ///  A <see cref="Runtime_task"/> receipt that can provide more productspecific information to product dependent panel.
    /// </param>
    private static void ShowAboutForm(Type type, Runtime_task runtimeTask)
    {
        using (AboutForm form = new AboutForm(type, runtimeTask))
        {
            form.ShowDialog();
        }
    }

	/// <summary>
	/// Finds the first type in the control's type hierarchy whose assembly carries a C1ProductInfoAttribute.
	/// </summary>
	/// <param name="control">
	/// An instance of a control.
	/// </param>
	/// <returns>
	/// Returns null, if none of the control's assemblies contains a <see cref="C1ProductInfoAttribute">.
	/// </returns>
    internal static Type FindLicensedType(object control)
    {
        Type controlType = control.GetType();

        while (controlType != null && controlType != typeof(object))
        {
            if (IsLicensed(controlType.Assembly))
            {
                return controlType;
            }

            controlType = controlType.BaseType;
        }

        return null;
    }

    private static bool IsLicensed(Assembly assembly)
    {
        foreach (Attribute attr in assembly.GetCustomAttributes(false))
        {
            if (attr.GetType().Name == "C1ProductInfoAttribute")
            {
                return true;
            }
        }

        return false;
    }

    private static bool IsWebForm(object control)
    {
        // .NET solution is stick with either Web or WinForm type of an application, so it is sufficient check
        // the control's context via reflection that is supressed w/CAS policy.
        if (System.Security.SecurityManager.IsGranted(new SecurityPermission(SecurityPermissionFlag.ControlDomainPolicy)))
        {
            BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (string propertyName in "Context.Request.Url".Split('.'))
            {
                if (control != null)
                {
                    PropertyInfo property = control.GetType().GetProperty(propertyName, bindingFlags);
                    if (property != null)
                    {
                        control = property.GetValue(control, null);
                    }
                }
            }

            if (control != null)
            {
                string text = control.ToString();
                return text.StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase);
            }
        }

        return false;
    }

    /// <summary>
    /// Analize whether this control is running within a design context or IDE licensing context.
    /// </summary>
    /// <param name="licenseContext">
    /// A License context of the current control.
    /// </param>
    /// <returns>true, when either using a control in a designer, o preprocessing a
    /// Web page for a Visual Studio Asp.Net designer; otherwise false.
    /// </returns>
    private static bool IsDesignLicenseContext(LicenseContext licenseContext)
    {
        if (licenseContext.UsageMode == LicenseUsageMode.Designtime)
            return true;

        if (System.Security.SecurityManager.IsGranted(
            new SecurityPermission(SecurityPermissionFlag.ControlDomainPolicy)))
        {
            try
            {
                return IsInVisualStudioPreStartInitLifeTime();
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        return false;
    }

    /// <summary>
    /// Checks whether the current application domain is managed by the Visual Studio IDE.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Boolean"/>
    /// </returns>
    private static bool IsInVisualStudioPreStartInitLifeTime()
    {
        if (Environment.Version.Major >= 2)
        {
            AppDomain app = AppDomain.CurrentDomain;
            return app.DomainManager != null && app.DomainManager.ToString() == "Microsoft.VisualStudio.CommonIDE.VsAppDomainManager";
        }

        return false;
    }
}

/// <summary>
/// This class supports access to an application's licenses stored in Manifest Resourses.
/// </summary>
internal static class LicenseKeyResolver
{
    private static readonly System.Collections.Hashtable _appLicenses = new System.Collections.Hashtable();

    /// <summary>
    /// Lookup the Execuatable file on disk or arbitray resource stream for the control's license file.
    /// </summary>
    /// <param name="runtimeAssembly">
    /// The assembly for which the licensing must be checked.</param>
    /// <remarks>
    /// The assebly may be determined from the license cache.
    /// </remarks>
    internal static string ReadLicenseKey(LicenseContext licenseContext, Type controlType, Assembly runtimeAssembly)
    {
        try
        {
            return licenseContext.GetSavedLicenseKey(controlType, runtimeAssembly);
        }
        catch (Exception)
        {
            // Will look in the resource file ourselves.
        }

        {
            string licenseExpression = (string)_appLicenses[controlType.AssemblyQualifiedName];
            if (licenseExpression != null)
            {
                return licenseExpression;
            }
        }

        Uri modulePath = null;
        if (runtimeAssembly == null)
        {
            AppDomainSetup currentInformation = AppDomain.CurrentDomain.SetupInformation;
            string licenseFile = currentInformation.LicenseFile;
            string applicationBase = currentInformation.ApplicationBase;
            if (licenseFile != null && applicationBase != null)
            {
                modulePath = new Uri(new Uri(applicationBase), licenseFile);
            }
        }

        if (modulePath == null)
        {
            if (runtimeAssembly == null)
            {
                runtimeAssembly = Assembly.GetEntryAssembly();
            }

            if (runtimeAssembly == null)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

                // Most recently loaded are most interesting.
                Array.Reverse(assemblies);

                foreach (Assembly assembly in assemblies)
                {
                    if (assembly is System.Reflection.Emit.AssemblyBuilder)
                        continue;

                    try
                    {
                        string executablePath = GetExecutablePath(assembly.EscapedCodeBase);
                        executablePath = new System.IO.FileInfo(executablePath).Name;
                        System.IO.Stream resourceStream = FindLicenseFileResourceStream(assembly, executablePath + ".licenses");
                        if (resourceStream != null)
                        {
                            GetSavedLicenseKeysFromResourceStream(resourceStream, executablePath);
                            break;
                        }
                    }
                    catch (System.Security.SecurityException)
                    {
                        // There must be dynamic assemblies for which we don't have rights to read the resources.
                    }
                }
            }
            else if (!(runtimeAssembly is System.Reflection.Emit.AssemblyBuilder))
            {
                System.IO.Stream stream = null;
                string manifestModuleName = runtimeAssembly.ManifestModule.Name;
                string resourceManifestPostfix = manifestModuleName + ".licenses";
                stream = FindLicenseFileResourceStream(runtimeAssembly, resourceManifestPostfix);
                if (stream != null)
                {
                    // Lookup was by name, not last element of the FullName, so pass manifestModuleName as the Assembly's name
                    GetSavedLicenseKeysFromResourceStream(stream, manifestModuleName);
                }
            }
        }
        else
        {
            System.IO.Stream stream = GetLicenseFileRuntimeStream(modulePath);
            if (stream != null)
            {
                string[] segments = modulePath.Segments;
                string fileName = segments[segments.Length - 1];
                string executablePath = fileName.Substring(0, fileName.LastIndexOf("."));

                GetSavedLicenseKeysFromResourceStream(stream, executablePath);
            }
        }

        return (string)_appLicenses[controlType.AssemblyQualifiedName];
    }

    private static string GetExecutablePath(string codeBase)
    {
        var uri = new Uri(codeBase);
        var ret = uri.LocalPath + uri.Fragment;
        return ret;
    }

    private static System.IO.Stream FindLicenseFileResourceStream(Assembly access, string licensePath)
    {
        string name = access.FullName;
        char[] _name = { ',' };
        string localname = name.Split(_name)[0];
        foreach (string resourceName in access.GetManifestResourceNames())
        {
            if (string.Compare(resourceName, licensePath, StringComparison.OrdinalIgnoreCase) == 0 ||
              string.Compare(resourceName, localname + ".exe.licenses", StringComparison.OrdinalIgnoreCase) == 0 ||
              string.Compare(resourceName, localname + ".dll.licenses", StringComparison.OrdinalIgnoreCase) == 0)
            {
                licensePath = resourceName;
                break;
            }
        }

        return access.GetManifestResourceStream(licensePath);
    }

    private static void GetSavedLicenseKeysFromResourceStream(System.IO.Stream licenseStream, string assemblyName)
    {
        var reader = new LicenseFileReader(licenseStream);
        if (reader != null && reader.IsValid)
        {
            System.Collections.Hashtable keyPairs = reader.GetEntries();
            foreach (string key in keyPairs.Keys)
            {
                _appLicenses[key] = keyPairs[key];
            }
        }
    }

    private static System.IO.Stream GetLicenseFileRuntimeStream(Uri uri)
    {
        System.Net.WebClient x = new System.Net.WebClient();
        x.Credentials =
        System.Net.CredentialCache.DefaultCredentials;
        System.IO.Stream file = x.OpenRead(uri.ToString());

        return file;
    }

    /// <summary>
    /// Reads a .NET license file.
    /// </summary>
    private class LicenseFileReader
    {
        /// <remarks>State-machine variable specifying whether we hava a valid file.</remarks>
        private bool valid = true;

        private readonly Dictionary<int, object> idtable = new Dictionary<int, object>();
        private byte[] buffer;
        private int length;
        private int pos;

        // Results
        private string[] keys;
        private string[] values;
        private string libraryName;

        /// <summary>
        /// Given a stream, read in the bytes for the file.
        /// </summary>
        public LicenseFileReader(System.IO.Stream sourceStream)
        {
            int totalBytes = (int)sourceStream.Length;
            this.buffer = new byte[totalBytes];
            this.length = sourceStream.Read(this.buffer, 0, this.buffer.Length);
            this.ReadFile();
            this.buffer = null;
        }

        public bool IsValid
        {
            get
            {
                return this.valid;
            }
        }

        public System.Collections.Hashtable GetEntries()
        {
            System.Collections.Hashtable result = null;
            if (this.valid)
            {
                result = new System.Collections.Hashtable();
                for (int i = 0; i < this.keys.Length; ++i)
                {
                    result.Add(this.keys[i], this.values[i]);
                }
            }

            return result;
        }

        private void ConvertNumber(string bytes)
        {
            string rowBytes = bytes.Replace(" ", string.Empty);
            for (int i = 0; i < rowBytes.Length / 2; ++i)
            {
                string byteValue = rowBytes.Substring(i * 2, 2);
                byte.Parse(byteValue, System.Globalization.NumberStyles.HexNumber);
                byte current = this.buffer[this.pos + i];
            }

            this.pos += rowBytes.Length / 2;
        }

        /// <summary>
        /// Read Int32 in 7-bit encoding.
        /// </summary>
        private int Read7BitEncodedInt()
        {
            int returnValue = this.ReadByte();

            if (returnValue > 0x7f)
            {
                int part2 = this.ReadByte();
                returnValue |= part2 << 7;

                if (part2 > 0x7f)
                {
                    int part3 = this.ReadByte();
                    returnValue |= part3 << 14;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Read a byte.
        /// </summary>
        private byte ReadByte()
        {
            byte b = this.buffer[this.pos];
            ++this.pos;
            return b;
        }

        /// <summary>
        /// Read an Int32.
        /// </summary>
        private int ReadInt32()
        {
            int result = this.buffer[this.pos] |
                this.buffer[this.pos + 1] << 8 |
                this.buffer[this.pos + 2] << 16 |
                this.buffer[this.pos + 3] << 24;
            this.pos += 4;
            return result;
        }

        /// <summary>
        /// Register the position of an already read object in the id Dictionary.
        /// </summary>
        private void RegisterId(int id, object o)
        {
            this.idtable[id] = o;
        }

        /// <summary>
        /// Retrieve a registered id.
        /// </summary>
        private object RetrieveId(int id)
        {
            object result = this.idtable[id];
            return result;
        }

        /// <summary>
        /// Read a string value.
        /// </summary>
        private string ReadString()
        {
            int marker = this.ReadByte();
            int id = this.ReadInt32();

            if (marker == 0x9)
            {
                object o = this.RetrieveId(id);
                return (string)o;
            }

            if (marker == 0x6)
            {
                int len = this.Read7BitEncodedInt();
                char[] chars = System.Text.Encoding.UTF8.GetChars(this.buffer, this.pos, len);
                string value = new string(chars);
                this.pos += len;
                this.RegisterId(id, value);
                return value;
            }

            throw new Exception("invalid file");
        }

        /// <summary>
        /// Read an array of strings
        /// </summary>
        private string[] ReadArray()
        {
            this.ConvertNumber("10");
            int id = this.ReadInt32();
            int arraySize = this.ReadInt32();

            List<string> strings = new List<string>();
            for (int i = 0; i < arraySize; ++i)
            {
                string s = this.ReadString();
                strings.Add(s);
            }

            string[] ret = strings.ToArray();
            this.RegisterId(id, ret);

            return ret;
        }
        /// <summary>
        /// Read the license file.
        /// </summary>
        private void ReadFile()
        {
            this.ConvertNumber("00010000 00ffffff ff010000 00000000");
            this.ConvertNumber("00100100 00000200 0000             ");
            this.libraryName = this.ReadString();
            this.ConvertNumber("           090300 00000403 0000001c");
            this.ConvertNumber("53797374 656d2e43 6f6c6c65 6374696f");
            this.ConvertNumber("6e732e48 61736874 61626c65 07000000");
            this.ConvertNumber("0a4c6f61 64466163 746f7207 56657273");
            this.ConvertNumber("696f6e08 436f6d70 61726572 10486173");
            this.ConvertNumber("68436f64 6550726f 76696465 72084861");
            this.ConvertNumber("73685369 7a65044b 65797306 56616c75");
            this.ConvertNumber("65730000 03030005 050b081c 53797374");
            this.ConvertNumber("656d2e43 6f6c6c65 6374696f 6e732e49");
            this.ConvertNumber("436f6d70 61726572 24537973 74656d2e");
            this.ConvertNumber("436f6c6c 65637469 6f6e732e 49486173");
            this.ConvertNumber("68436f64 6550726f 76696465 7208ec51");
            this.ConvertNumber("383f");
            this.ReadByte();
            this.ConvertNumber("      00 00000a0a 0b000000 09040000");
            this.ConvertNumber("00090500 0000");

            this.keys = this.ReadArray();
            this.values = this.ReadArray();

            this.ConvertNumber("0b");

            if (this.pos != this.length)
            {
                throw new Exception("LicenseFileReader5");
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
internal sealed class TrustedAssemblyAttribute : Attribute
{
    private string[] assemblyNames;

    public TrustedAssemblyAttribute(params string[] names)
    {
        AssemblyNames = names;
    }

    private string[] AssemblyNames
    {
        get
        {
            return assemblyNames;
        }
        set
        {
            assemblyNames = value;
        }
    }

    private static string GetAssemblyName(StackFrame frame)
    {
        string name = null;
        try
        {
            MethodBase method = frame.GetMethod();
            if (method != null)
            {
                Type type = method.ReflectedType;
                if (type != null)
                {
                    Assembly assembly = type.Assembly;
                    if (assembly != null)
                    {
                        name = assembly.FullName;
                    }
                }
            }
        }
        catch
        {
            name = null;
        }
        return name;
    }

    internal static bool IsCalledFromTrustedAssembly()
    {
        TrustedAssemblyAttribute[] attributes = null;
        try
        {
            attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(TrustedAssemblyAttribute), false) as TrustedAssemblyAttribute[];
        }
        catch
        {
            attributes = null;
        }
        if (attributes == null || attributes.Length == 0)
        {
            return false;
        }
        List<string> patterns = new List<string>();
        foreach (TrustedAssemblyAttribute attribute in attributes)
        {
            string[] names = attribute.AssemblyNames;
            if (names != null && names.Length != 0)
            {
                patterns.AddRange(names);
            }
        }
        if (patterns.Count == 0)
        {
            return false;
        }
        string ownName = Assembly.GetExecutingAssembly().FullName;
        int tokenIndex = ownName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
        if (tokenIndex <= 0)
        {
            return false;
        }
        string ownToken = ownName.Substring(tokenIndex);
        StackFrame[] frames = new StackTrace().GetFrames();
        if (frames == null || frames.Length == 0)
        {
            return false;
        }
        foreach (StackFrame frame in frames)
        {
            string callerName = GetAssemblyName(frame);
            if (callerName == ownName || callerName == null)
            {
                continue;
            }
            int callerTokenIndex = callerName.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);
            if (callerName.Substring(callerTokenIndex) == ownToken)
            {
                continue;
            }
            foreach (string pattern in patterns)
            {
                string[] parts = pattern.Split(new char[] { ';' });
                if (parts != null && parts.Length != 0)
                {
                    int position = 0;
                    foreach (string part in parts)
                    {
                        position = callerName.IndexOf(part, position, StringComparison.OrdinalIgnoreCase);
                        if (position < 0)
                        {
                            break;
                        }
                        position += part.Length;
                    }
                    if (position >= 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}

using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;
using C1.Reflection;

/// <summary>
/// Defines class <see cref="AssemblyLoader"/>.
/// </summary>
internal class AssemblyLoader
{
  #region ** fields
  private Assembly _assembly;
  private Dictionary<string, Type> _typedict;
  #endregion ** fields

  #region ** initializer
  /// <summary>
  /// Initializes a new instance of the <see cref="AssemblyLoader"/> class.
  /// </summary>
  public AssemblyLoader()
  {
    _assembly = null;
    _typedict = new Dictionary<string, Type>();
  }
  /// <summary>
  /// Initializes a new instance of the <see cref="AssemblyLoader"/> class.
  /// </summary>
  /// <param name="name">Name of the assembly</param>
  public AssemblyLoader(string name)
  {
    // The type dictionary is created after LoadAssembly, which clears it only when an assembly is
    // already held, so here it is never touched while null.
    LoadAssembly(name);
    _typedict = new Dictionary<string, Type>();
  }
  /// <summary>
  /// Initializes a new instance of the <see cref="AssemblyLoader"/> class.
  /// </summary>
  /// <param name="name">Name of the assembly.</param>
  /// <param name="a">Reference Assembly that has the version number.</param>
  public AssemblyLoader(string name, Assembly a) : this(name, a.GetName().Name) { }
  /// <summary>
  /// Initializes a new instance of the <see cref="AssemblyLoader"/> class.
  /// </summary>
  /// <param name="name">Name of the assembly.</param>
  /// <param name="versionString">Version string.</param>
  public AssemblyLoader(string name, string versionString)
  {
    // The pattern takes the last run that starts with a dot and a digit, so a version string such
    // as "C1.Win.4.6.2" adds ".4.6.2" to the name; with no match nothing is added.
    Regex regex = new Regex(@"\.[0-9][0-9\.]*");
    // An empty or dot-free version string yields string.Empty, so the bare name is loaded.
    string version = regex.Matches(versionString).Cast<Match>().LastOrDefault()?.Value ?? string.Empty;
    LoadAssembly(name + version);
    _typedict = new Dictionary<string, Type>();
  }
  #endregion ** initializer

  #region ** public
  /// <summary>
  /// Gets the full name.
  /// </summary>
  public string FullName
  {
    get
    {
      return this._assembly?.FullName;
    }
  }
  /// <summary>
  /// Gets the Type list.
  /// </summary>
  public TypeList LoadedTypes
  {
    get
    {
      // Each call wraps the live dictionary in a new TypeList rather than building a snapshot up
      // front.
      return new TypeList(this._typedict);
    }
  }
  /// <summary>
  /// Gets a value indicating whether the assembly was Loaded.
  /// </summary>
  public bool IsLoaded
  {
    get
    {
      return this._assembly != null;
    }
  }
  /// <summary>
  /// Create an instance of the givent type object.        
  /// </summary>
  /// <param name="type">Type.</param>
  /// <returns>Created object.</returns>
  /// <exception cref="AssemblyLoadingException" />
  public object CreateInstance(Type type)
  {
    if (type != null)
    {
      try
      {
        object instance = Activator.CreateInstance(type);
        if (instance != null)
        {
          return instance;
        }
      }
      catch(Exception ex)//Activator.CreateInstance(type); will throw invalid exception, we will catch it and give a friendly message.
      {
        throw new AssemblyLoadingException(String.Format("Unable to create instance of type: {0}", type.ToString()), this, ex);
      }
    }
    else
    {
      throw new AssemblyLoadingException("Can not create instance of type null.", this);
    }
    // Reached only when Activator.CreateInstance returns null without throwing.
    return null;
  }
  /// <summary>
  /// Create an instance of the given TypeName.
  /// </summary>
  /// <param name="typeName">Name of the Type to create an instance.</param>
  /// <param name="args">The argument list.</param>
  /// <returns>Created object.</returns>
  /// <exception cref="AssemblyLoadingException" />
  public object CreateNamedInstance(String typeName, object[] args = null)
  {
    if (TryLoadType(typeName))
    {
      var type = LoadedTypes[typeName];
      if (type != null)
      {
        try
        {
          object returnValue = null;
          if (args != null)
          {
            // Arguments select a constructor by binding, and non-public constructors are allowed
            // here, unlike the parameterless path.
            BindingFlags Coninside = BindingFlags.CreateInstance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            returnValue = Activator.CreateInstance(type, Coninside, null, args, null);
          }
          else
          {
            returnValue = Activator.CreateInstance(type);
          }
          if (returnValue != null)
          {
            return returnValue;
          }
        }
        catch(Exception ex)//Activator.CreateInstance(type); will throw invalid exception, we will catch it and give a friendly message.
        {
          throw new AssemblyLoadingException(String.Format("Unable to create instance of type: {0}", typeName), this, ex);
        }
      }
    }
    // Null means the type name was not found in the assembly; a missing assembly throws from
    // TryLoadType instead.
    return null;
  }
  /// <summary>
  /// Load an Assembly.
  /// </summary>
  /// <param name="name">Name of the assembly to Load.</param>
  /// <returns>True or false if the assembly was Loaded.</returns>
  /// <exception cref="AssemblyLoadingException" />
  public bool LoadAssembly(string name)
  {
    // Types found in a previously loaded assembly must not survive into the new one, so the cache
    // is cleared before loading.
    if (this._assembly != null)
    {
      this._assembly = null;
      _typedict.Clear();
    }
    try
    {
      this._assembly = Assembly.Load(name);
    }
    catch (Exception ex) //Assembly.Load(name) call will throw invalid exception, we will catch it and give a friendly message.
    {
      throw new AssemblyLoadingException(String.Format("Unable to load assembly: {0}", name), this, ex);
    }
    // Assembly.Load either returns an assembly or throws, so in practice a false result comes only
    // from the wrapped exception path.
    return this._assembly != null;

  }
  /// <summary>
  /// Load a type in an assembly.
  /// </summary>
  /// <param name="typeName">Name of the Type.</param>
  /// <returns>True if the type was Loaded.</returns>
  /// <exception cref="AssemblyLoadingException" />
  public bool TryLoadType(string typeName)
  {
    if (this._assembly != null)
    {
      if (string.IsNullOrEmpty(typeName))
      {
        throw new AssemblyLoadingException("Can not create instance of type null.", this);
      }
      // Found types are cached by name; names that were not found are not cached and are looked up
      // again on every call.
      if (this._typedict.ContainsKey(typeName))
      {
        return true;
      }
      Type t = null;
      try
      {
        t = this._assembly.GetType(typeName);
      }
      catch (Exception ex) //this._assembly.GetType(typeName) call can throw invalid exception, we will catch it and give friendly message.
      {
        throw new AssemblyLoadingException(String.Format("Unable to load type: {0}", typeName), this, ex);
      }
      if (t != null)
      {
        _typedict.Add(typeName, t);
        return true;
      }
    }
    else
    {
      throw new AssemblyLoadingException("Assembly is not loaded.", this);
    }
    // A name that is not in the assembly returns false; a missing assembly or an empty name
    // throws.
    return false;
  }
  #endregion ** public
}

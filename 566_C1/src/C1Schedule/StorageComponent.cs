namespace C1.C1Schedule
{
  /// <summary>
  /// Represents the basic component of the scheduler storage. Provides design time support.
  /// </summary>
  public class StorageComponent
  {
    ///<summary>
    /// Initializes a new storage component. 
    ///</summary>
    public StorageComponent()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Reads the platform's design-mode flag at each call; nothing is cached.
    /// </summary>
    internal bool DesignMode
    {
      get { return Windows.ApplicationModel.DesignMode.DesignModeEnabled; }
    }

    private void InitializeComponent()
    {
    }

  }
}

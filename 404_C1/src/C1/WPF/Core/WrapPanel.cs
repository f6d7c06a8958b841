/*
 * Small WPF helper types that do not refer to one another: a Freezable that carries one bindable
 * Data value, key event args that wrap a WPF KeyEventArgs and pass Handled through to it, cancel
 * args with a Source, and an ICommand built from delegates.
 */
using System.Windows;

namespace C1.WPF.Core
{
  public class BindingProxy : Freezable
  {
    protected override Freezable CreateInstanceCore()
    {
      return new BindingProxy();
    }

    public object Data
    {
      get { return GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }

    // Using a DependencyProperty as the backing store for Data. This enables animation, styling, binding, etc...
    public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));
  }

  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class C1KeyEventArgs
  {
    bool _handled;
    public System.Windows.Input.KeyEventArgs Args { get; set; }
    public System.Windows.Input.Key Key { get; set; }
    public int PlatformKeyCode { get; set; }
    public bool Handled
    {
      get
      {
        return _handled;
      }

      set
      {
        // Handled also writes through to the wrapped WPF args when there are any, so it marks that
        // routed event handled as well.
        _handled = value;
        if (Args != null)
          Args.Handled = value;
      }
    }
    public C1KeyEventArgs()
    {
    }
    public C1KeyEventArgs(System.Windows.Input.KeyEventArgs e)
    {
      Key = e.Key;
      PlatformKeyCode = KeyboardEx.GetKeyCode(e);
      // Handled is copied while Args is still null, so this copy does not write back to e.
      Handled = e.Handled;
      Args = e;
    }
  }

  public class CancelSourceEventArgs : System.ComponentModel.CancelEventArgs
  {
    public object Source { get; set; }
  }

  public class DelegateCommand : System.Windows.Input.ICommand
  {
    private readonly System.Predicate<object> _canExecute;
    private readonly System.Action<object> _execute;
    public DelegateCommand(System.Action<object> execute)
        : this(execute, null)
    {
    }
    public DelegateCommand(System.Action<object> execute, System.Predicate<object> canExecute)
    {
      _execute = execute;
      _canExecute = canExecute;
    }

    public bool CanExecute(object parameter)
    {
      // Without a predicate, the command can always run.
      if (_canExecute == null)
      {
        return true;
      }

      return _canExecute(parameter);
    }

    public void Execute(object parameter)
    {
      _execute(parameter);
    }

    public event System.EventHandler CanExecuteChanged;
    /// <summary>
    /// Nothing raises CanExecuteChanged on its own. Callers must call this whenever the predicate's
    /// result may have changed.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
      if (CanExecuteChanged != null)
      {
        CanExecuteChanged(this, System.EventArgs.Empty);
      }
    }
  }
}

/*
 * Shows the license dialog for WPF products: a WpfLicenseDialog window normally, or a plain
 * message box when hosted in a browser. Subclasses supply the about box and report whether one
 * exists, which decides if the dialog gets an about callback. The dialog opens at once for runtime
 * licenses or when the entry assembly looks like the license compiler; otherwise it is queued on
 * the current thread's dispatcher.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using GrapeCity.Common.Resources;

using Action = System.Action;

namespace GrapeCity.Common
{
    internal abstract class WPFLicenseProvider<T> : GcNetFxLicenseProvider<T>
        where T : Product, new()
    {
        /// <summary>
        /// Aboutボックスを表示する。
        /// </summary>
        protected abstract void ShowAboutBox();

        /// <summary>
        /// 自身がAboutボックスを持つかどうかを返します。
        /// </summary>
        /// <returns></returns>
        protected abstract bool HasAboutBox();

        /// <summary>
        /// WPF用のライセンス認証ダイアログを表示します。
        /// </summary>
        /// <param name="product"></param>
        /// <param name="state"></param>
        /// <param name="licenseData"></param>
        /// <param name="instance"></param>
        protected override void ShowLicenseDialogCore(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
        {
            // A browser-hosted application falls back to MessageBox instead of opening its own
            // window.
            if (!System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted)
            {
                WpfLicenseDialog<T> dialog = null;
                if (HasAboutBox())
                    dialog = new WpfLicenseDialog<T>(product, licenseData, this.ShowAboutBox);
                else
                    dialog = new WpfLicenseDialog<T>(product, licenseData, null);

                // FB23145 MVCアプリケーション内WinFormsコントロールのライセンスダイアログのタイミング表示 // #104285 [Native] どの選択でも表示されるライセンスダイアログのタイミング改善
                if (licenseData.IsRuntime || IsLicenseCompiling())
                {
                    // Shown modally right away, so the caller blocks until the user closes it.
                    dialog.ShowDialog();
                }
                else
                {
                    // Otherwise it is deferred at Render priority on the current thread's
                    // dispatcher, so the dialog opens only once that dispatcher processes its
                    // queue, after higher-priority work.
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                    {
                        dialog.ShowDialog();
                    }), DispatcherPriority.Render);
                }
            }
            else
            {
                // FB25775 (β版、Eval版、同時起動数エラー版をより見やすく)
                ShowMessageBox(product, state, licenseData);
            }
        }

        // TL2022J #529778 lc2106.exe で起動時のダイアログが毎回開く事象の修正
        static bool IsLicenseCompiling()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null && entry.FullName is string fullname)
            {
                // Matches only an entry assembly whose full name starts with "lc" and ends with
                // that exact public key token text, both case-insensitive.
                if(fullname.StartsWith("lc", StringComparison.OrdinalIgnoreCase) && fullname.EndsWith("PublicKeyToken=b03f5f7f11d50a3a", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// ブラウザ向けのメッセージボックス表示
        /// </summary>
        /// <param name="product"></param>
        /// <param name="state"></param>
        /// <param name="licenseData"></param>
        private void ShowMessageBox(T product, ActivationState state, ILicenseData<T> licenseData)
        {
            // Japanese only. (WPF国際化とともに見送り。WPFの場合でも、DetailDialogと方針を合わせなければならない。)
            var headertext = BuildDialogContents(product, state, licenseData);
            // BuildDialogContents returns caption, kind and text as Item1, Item2 and Item3; Info
            // or any other kind falls back to the Information icon.
            MessageBoxImage icon = headertext.Item2 == LicenseDialogKind.Warning ? MessageBoxImage.Warning :
                                   headertext.Item2 == LicenseDialogKind.Error ? MessageBoxImage.Error : MessageBoxImage.Information;
            MessageBox.Show(headertext.Item3, headertext.Item1, MessageBoxButton.OK, icon);
        }
    }
}

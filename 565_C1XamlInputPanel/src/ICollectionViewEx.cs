/*
 * Extension that reports an item type for a collection view; it sets itemType to null and returns
 * false for any view, so callers get no type from it.
 */
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml.Data;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices.WindowsRuntime;

namespace C1.Xaml.InputPanel
{
    internal static class ICollectionViewEx
    {
        internal static bool GetDataType(this ICollectionView collView, out Type itemType)
        {
            itemType = null;
            if (itemType != null)
            {
                return true;
            }
            return false;
        }
    }
}

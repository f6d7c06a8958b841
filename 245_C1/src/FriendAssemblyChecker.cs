/*
 * Decides whether a calling assembly may use this assembly's internals by comparing the caller's
 * strong-name public key with the keys written in this assembly's InternalsVisibleTo attributes.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Policy;

internal sealed class FriendAssemblyChecker
{
    // Returns true if the calling assembly is this assembly or is signed with a key
    // that one of this assembly's InternalsVisibleTo attributes names.
    internal static bool IsFriendAssembly(Assembly callingAssembly)
    {
        if (callingAssembly == null)
        {
            throw new ArgumentNullException("callingAssembly");
        }
        try
        {
            // The same assembly qualifies without any key check.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            if (callingAssembly == executingAssembly)
            {
                return true;
            }

            InternalsVisibleToAttribute[] friends = (InternalsVisibleToAttribute[])executingAssembly.GetCustomAttributes(typeof(InternalsVisibleToAttribute), false);
            string publicKey = string.Empty;
            // Takes the first StrongName found in the caller's host evidence and keeps its public
            // key as upper-case text; the enumerator is disposed afterwards when it supports
            // IDisposable.
            IEnumerator enumerator = callingAssembly.Evidence.GetHostEnumerator();
            while (enumerator.MoveNext())
            {
                StrongName strongName = enumerator.Current as StrongName;
                if (strongName != null)
                {
                    publicKey = strongName.PublicKey.ToString().ToUpperInvariant();
                    break;
                }
            }
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }

            foreach (InternalsVisibleToAttribute friend in friends)
            {
                string assemblyName = friend.AssemblyName;
                // The friend key is the text after "PublicKey=", whose 10 characters are skipped;
                // for "Friend, PublicKey=abcd" the compared text is "ABCD", upper-cased to match
                // the caller's key.
                int keyIndex = assemblyName.LastIndexOf("PublicKey=");
                if (keyIndex < 0)
                {
                    return false;
                }
                string friendKey = assemblyName.Substring(keyIndex + 10).ToUpperInvariant();
                if (string.CompareOrdinal(publicKey, friendKey) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        catch
        {
            // A failure while reading attributes or evidence counts as not a friend.
            return false;
        }
    }
}

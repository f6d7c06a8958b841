/*
 * Signals dBase reading errors, optionally wrapping the lower-level exception that caused them.
 */
using System;

internal class DbfException : Exception
{
    public DbfException()
    {
    }
    public DbfException(string message)
        : base(message)
    {
    }
    public DbfException(string message, Exception inner)
        : base(message, inner)
    {
    }
}

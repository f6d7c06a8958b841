// Written from its caller (C1Theme.GetDocument): the theme engine's name for 185_C1's InvalidResourceException,
// which holds the message and the resource's URI.
using System;
using C1.Silverlight.Theming;

namespace C1.WPF.Theming
{
	///<summary>The exception that is thrown when a theme's resource cannot be found.</summary>
	public class C1ResourceNotFoundException : InvalidResourceException
	{
		///<summary>Constructs a new instance of C1ResourceNotFoundException.</summary>
		///<param name="message">The message of the exception.</param>
		///<param name="uri">The URI of the missing resource.</param>
		public C1ResourceNotFoundException(string message, Uri uri) : base(message, uri)
		{
		}
	}
}

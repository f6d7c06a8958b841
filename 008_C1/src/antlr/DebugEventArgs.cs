// Written for 008_C1: the event arguments that the parser debugging interfaces of Interfaces.cs (antlr.debug)
// name; part of the antlr 2 runtime, which no registry serves for .NET. Nothing raises these events here, so
// they carry no members.
using System;

namespace antlr.debug
{
	public class TraceEventArgs : EventArgs { }
	public class SemanticPredicateEventArgs : EventArgs { }
	public class SyntacticPredicateEventArgs : EventArgs { }
	public class TokenEventArgs : EventArgs { }
	public class MessageEventArgs : EventArgs { }
	public class MatchEventArgs : EventArgs { }
	public class NewLineEventArgs : EventArgs { }
}

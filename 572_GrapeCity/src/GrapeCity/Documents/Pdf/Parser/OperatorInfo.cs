/*
 * OperatorInfo identifies one operator occurrence in a content stream by its name, position index
 * and operand count, and compares by value over all three fields. OperationProcessOperator records
 * the processing of one such operator and matches another operation only when their OperatorInfo
 * values are equal.
 */
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Log;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GrapeCity.Documents.Pdf.Parser
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct OperatorInfo : IEquatable<OperatorInfo>
	{
		public readonly string Name;
		public readonly int Index;
		public readonly int OperandCount;

		public OperatorInfo(string name, int index, int operandCount)
		{
			Name = name;
			Index = index;
			OperandCount = operandCount;
		}

		public override string ToString()
		{
			// The format receives Index, Name and OperandCount in that order. Exception and log
			// messages embed this text.
			return string.Format(Strings.Parser_OperatorInfoMask, Index, Name, OperandCount);
		}

		public bool Equals(OperatorInfo other)
		{
			// All three fields must match, so two "Tj" operators at indexes 5 and 6 are different.
			return Name == other.Name && Index == other.Index && OperandCount == other.OperandCount;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class OperationProcessOperator : OperationBase
	{
		[XmlAttribute("Operator")]
		public OperatorInfo Operator;

		internal OperationProcessOperator()
		{
		}

		public OperationProcessOperator(string operatorName, int operatorIndex, int operandCount)
		{
			Operator = new OperatorInfo(operatorName, operatorIndex, operandCount);
		}

		public override string Description { get { return string.Format(Strings.Parser_ProcessOperator, Operator); } }

		public override bool IsSame(OperationBase other)
		{
			if (base.IsSame(other))
			{
				var otherOp = other as OperationProcessOperator;
				if (otherOp != null)
				{
					// Runs only after the base check passes and the other operation is the same
					// type.
					return Operator.Equals(otherOp.Operator);
				}
			}
			return false;
		}
	}
}

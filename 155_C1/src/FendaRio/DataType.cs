/*
 * Five field value types, Boolean 0 through String 4, numbered in declared order.
 */
using System;

namespace C1.FendaRio
{
	public enum DataType
	{
		Boolean,
		DateTime,
		Integer,
		Float,
		String
	}
}

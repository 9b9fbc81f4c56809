/*
 * Declares the JSON text output modes and node kinds, and node kinds start at 1.
 */
using System;

namespace SimpleJSON
{
    public enum JSONTextMode {
		Compact,
		Indent
	}

	public enum JSONNodeType
	{
		Array = 1,
		Object = 2,
		String = 3,
		Number = 4,
		NullValue = 5,
		Boolean = 6,
		None = 7
	}
}

// Stand-in of the Boo runtime that code converted from UnityScript calls for its late-bound operations:
// string joining, equality, truth, conversion and unboxing done on the values' runtime types.
using System;
using Microsoft.CSharp.RuntimeBinder;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string left, string right) { return left + right; }
		public static string op_Addition(string left, object right) { return left + right; }
		public static string op_Addition(object left, string right) { return left + right; }

		// Numbers compare by value whatever their types; other values by their own == operator (so a destroyed
		// engine object equals null), else by Equals.
		public static bool EqualityOperator(object left, object right)
		{
			if (IsNumber(left) && IsNumber(right)) return Convert.ToDouble(left) == Convert.ToDouble(right);
			try { return (bool)((dynamic)left == (dynamic)right) || Equals(left, right); }
			catch (RuntimeBinderException) { return Equals(left, right); }
		}

		// null, false, 0 and "" are false; an object is true unless its own conversion to bool says otherwise.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is string) return ((string)value).Length > 0;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0;
			try { return (bool)(dynamic)value; }
			catch (RuntimeBinderException) { return true; }
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible) return Convert.ChangeType(value, toType);
			throw new InvalidCastException(value.GetType() + " cannot be coerced to " + toType);
		}

		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }

		static bool IsNumber(object value) { return value is IConvertible && !(value is string || value is bool || value is char); }
	}
}

/*
 * An extension method that returns an enum value's DescriptionAttribute text, or the value's name
 * when the field has no such attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

public static class Util
{
	public static string GetEnumDescription(this Enum value)
	{
		FieldInfo field = value.GetType().GetField(value.ToString());
		DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);

		if (attributes.Length > 0)
		{
			return attributes[0].Description;
		}
		return value.ToString();
	}
}

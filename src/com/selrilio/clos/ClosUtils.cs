/*
 * Reflection helpers that read a single attribute from a type or a field, ignoring inherited
 * attributes.
 */
using System;
using System.Reflection;

namespace com.selrilio.clos
{
	internal static class ClosUtils
	{
		public static T getClassAnnotation<T>(System.Type type) where T : System.Attribute
		{
            var fields = type.GetCustomAttributes(typeof(T), false);
	        // Returns the first match when there are several.
	        T element = fields.Length > 0 ? (T) fields[0] : null;
            return element;
		}

		public static T getAnnotation<T>(System.Reflection.FieldInfo field) where T : System.Attribute
        {
            var fields = field.GetCustomAttributes(typeof(T), false);
            // Unlike the class lookup, a field carrying the attribute more than once yields null,
            // as though it had none.
            T element = fields.Length == 1 ? (T)fields[0] : null;
            return element;
        }
	}

}

/*
 * Describes one serializable field: its declared type, its allowed concrete types, its name, and
 * how to read or set its value.
 */
using System;

using UnityEngine;

namespace com.selrilio.clos
{
    public interface ClosFieldInfo
	{
		Type getFieldType();

        Type[] getClosPossibleTypes();

		string getFieldName();

		void setValue(object o);
		
		object getFieldValue(object o);
	}
}// End of namespace com.selrilio.clos

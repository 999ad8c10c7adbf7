/*
 * Wraps a reflected field together with the object that owns it. Serializers use it to get the
 * field's declared type, name and allowed value types, and to write a value into the owner. When a
 * field's possible-types list begins with a null entry, the real list comes from the owner
 * instead. The owner is cast to the helper interface, and its table is indexed by the field's
 * element id. Equality compares both owner and field.
 */
using System;
using System.Reflection;

namespace com.selrilio.clos_cs
{
    public class DefaultClosFieldInfo : com.selrilio.clos.ClosFieldInfo
    {
        private object _parent; private System.Reflection.FieldInfo _field;

        public DefaultClosFieldInfo(object parent, System.Reflection.FieldInfo field)
        {
            _parent = parent;
            _field = field;
        }

        internal System.Reflection.FieldInfo getField()
        {
            return _field;
        }

        public System.Type getFieldType()
        {
            return _field.FieldType;
        }

        public Type[] getClosPossibleTypes()
        {
            com.selrilio.clos.ClosPossibleTypesAttribute annotation = com.selrilio.clos.ClosUtils.getAnnotation<com.selrilio.clos.ClosPossibleTypesAttribute>(_field);
            
            if (annotation == null)
                return null;

            Type[] possibleTypes = annotation.possibleTypes;

            // A leading null entry means the owner must supply the list, and the field must then
            // also carry an element id.
            if(isBlockedByObfuscation(possibleTypes))
            {
                int fieldId = com.selrilio.clos.ClosUtils.getAnnotation<com.selrilio.clos.ClosElementAttribute>(_field).id;
                possibleTypes = ((com.selrilio.clos.ClosObfuscationHelper) _parent).getObfuscatedFieldsInfo()[fieldId];
            }

            return possibleTypes;
        }

        static bool isBlockedByObfuscation(Type[] possibleTypes)
        {
            return possibleTypes.Length > 0 && possibleTypes[0] == null;
        }

        public string getFieldName()
        {
            return _field.Name;
        }

        public void setValue(object o)
        {
            _field.SetValue(_parent, o);
        }

        /// <summary>
        /// Reads from the object passed in, not from the stored parent.
        /// </summary>
        public object getFieldValue(object o)
        {
            return _field.GetValue(o);
        }

        #region Equals

        public bool Equals(DefaultClosFieldInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other._parent, _parent) && Equals(other._field, _field);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (DefaultClosFieldInfo)) return false;
            return Equals((DefaultClosFieldInfo) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR keeps swapped parent and field hashes from
                // cancelling out.
                return ((_parent != null ? _parent.GetHashCode() : 0)*397) ^ (_field != null ? _field.GetHashCode() : 0);
            }
        }

        #endregion Equals
    }
}

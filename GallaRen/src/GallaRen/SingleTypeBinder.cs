/*
 * Limits binary deserialization to one type. BindToType returns the allowed type only when the
 * serialized type name equals its full name, and otherwise throws, which stops Deserialize. The
 * assembly name is not checked.
 */
using System;
using System.Runtime.Serialization;

namespace GallaRen
{
    //------------------------------------------------------------------SingleTypeBinder
    // Lässt beim Deserialisieren nur den erwarteten Typ zu
    internal sealed class SingleTypeBinder : SerializationBinder
    {
        private readonly Type allowedType;

        public SingleTypeBinder(Type allowedType)
        {
            this.allowedType = allowedType;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == allowedType.FullName)
            {
                return allowedType;
            }
            throw new SerializationException("Unerwarteter Typ: " + typeName);
        }
    }
}

/*
 * Internal JSON types: writer position states, delegates that export objects to a JsonWriter or
 * import values (untyped and generic), a wrapper factory, and reflection metadata for each member
 * that records whether it is a field.
 */
using System;
using System.Reflection;
using LitJson;

namespace UnityJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}

    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
    internal delegate object ImporterFunc (object input);
    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
    public delegate IJsonWrapper WrapperFactory ();

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }
}

/*
 * Declares the Condition enum and exporter callbacks, generic and object-typed, that write values
 * to a JsonWriter.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }


    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
    internal delegate void ExporterFunc (object obj, JsonWriter writer);
}

/*
 * Declares the shared vocabulary of a JSON library: the token kinds a reader reports, the value
 * kinds a wrapper holds, and the interface such a wrapper implements. That interface acts as a
 * list, an ordered dictionary and a scalar holder at once, and it can produce JSON text or write
 * through a JsonWriter. Delegates let callers plug in exporters, importers and wrapper factories
 * for each type; the generic forms are public and the untyped ones internal.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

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

    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public delegate IJsonWrapper WrapperFactory();

    /// <summary>
    /// Only the Is property matching the value kind set through SetJsonType or a setter applies to
    /// a given value.
    /// </summary>
    public interface IJsonWrapper : IList, IOrderedDictionary, IDictionary, ICollection, IEnumerable
    {
        bool IsArray { get; }
        bool IsBoolean { get; }
        bool IsDouble { get; }
        bool IsInt { get; }
        bool IsLong { get; }
        bool IsObject { get; }
        bool IsString { get; }

        bool GetBoolean();
        double GetDouble();
        int GetInt();
        JsonType GetJsonType();
        long GetLong();
        string GetString();

        void SetBoolean(bool val);
        void SetDouble(double val);
        void SetInt(int val);
        void SetJsonType(JsonType type);
        void SetLong(long val);
        void SetString(string val);

        string ToJson();
        void ToJson(JsonWriter writer);
    }

    public enum JsonToken
    {
        None,
        ObjectStart,
        PropertyName,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Int,
        Long,
        Double,
        String,
        Boolean,
        Null
    }

    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    internal enum ParserToken
    {
        /// <summary>
        /// Numbering starts at 65536, so every value lies above the range of a char.
        /// </summary>
        None = 65536,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,
        End,
        Epsilon
    }

    /// <summary>
    /// IsField tells whether Info describes a field or a property, and Type is that member's type.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }
}

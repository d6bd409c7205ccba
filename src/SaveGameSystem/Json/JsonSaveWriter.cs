/*
 * Turns a SaveGame into one indented JSON document and back. WriteSave walks the header and each
 * ObjectSaveData through WriteData, WriteValue and WriteFields. ReadSave parses the document and
 * rebuilds them through ReadData, ReadValue and ReadFields. The two sides mirror each other: each
 * kind of value WriteValue accepts has a matching branch in ReadValue, and the type name WriteData
 * stores beside a value picks that branch. Stored type names become types again through
 * ResolveType, whose cache lasts as long as the writer instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SaveGameSystem.Json
{
    /// <summary>
    /// Writes a save game as JSON and reads it back.
    /// <para/>
    /// The file holds the header (its type and fields) and the data objects in id order, each with
    /// its type, whether it is static data, its values (with the type of each value) and its
    /// references (by id). Values are numbers, strings, booleans, enums (as numbers), DateTime and
    /// the like (as round-trip strings), Type objects (as assembly-qualified names) and structs (as
    /// objects of their fields). Non-finite floats are written as strings, which JSON numbers
    /// cannot hold.
    /// </summary>
    public class JsonSaveWriter : ISaveWriter
    {
        const int FormatVersion = 1;

        /// <summary>
        /// Types already resolved by name, filled by ResolveType, so that a type named by many
        /// values in one save goes through Type.GetType once.
        /// </summary>
        readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public SaveSettings Settings { get; set; }

        #region Writing

        public void WriteSave(SaveGame save, Stream stream)
        {
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions {Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping}))
            {
                writer.WriteStartObject();
                writer.WriteNumber("Format", FormatVersion);

                writer.WritePropertyName("Header");
                writer.WriteStartObject();
                // The header's concrete type is stored so that ReadSave rebuilds the same
                // SaveHeader type, whether plain or derived.
                writer.WriteString("Type", TypeName(save.Header.GetType()));
                writer.WritePropertyName("Fields");
                WriteFields(writer, save.Header);
                writer.WriteEndObject();

                writer.WritePropertyName("Objects");
                writer.WriteStartArray();
                // Objects go out in the order save.Data yields them, and ReadSave accepts them
                // only if that order gives the ids 1, 2, 3 and so on.
                foreach (var data in save.Data)
                    WriteData(writer, data);
                writer.WriteEndArray();

                writer.WriteEndObject();
            }
        }

        void WriteData(Utf8JsonWriter writer, ObjectSaveData data)
        {
            writer.WriteStartObject();
            writer.WriteNumber("Id", data.Id);
            writer.WriteString("Type", TypeName(data.StoredObjectType));
            // Static is left out for instance data, and ReadData takes a missing Static as false.
            if (data.IsStaticData)
                writer.WriteBoolean("Static", true);

            writer.WritePropertyName("Values");
            writer.WriteStartArray();
            foreach (var element in data.ValueElements)
            {
                writer.WriteStartObject();
                writer.WriteString("Name", element.Name);
                // A null value gets no Type property; ReadData then stores null without reading
                // Value, which WriteValue writes as JSON null.
                if (element.Value != null)
                    writer.WriteString("Type", TypeName(element.Value is Type ? typeof (Type) : element.Value.GetType()));
                writer.WritePropertyName("Value");
                WriteValue(writer, element.Value);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();

            writer.WritePropertyName("References");
            writer.WriteStartArray();
            foreach (var element in data.ReferenceElements)
            {
                writer.WriteStartObject();
                writer.WriteString("Name", element.Name);
                writer.WriteNumber("Id", element.TargedId);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();

            writer.WriteEndObject();
        }

        /// <summary>
        /// Writes one value in the shape ReadValue expects for the same type. A TimeSpan is stored
        /// as its ticks, so 1.5 seconds becomes 15000000. A reference type other than string and
        /// Type throws NotSupportedException.
        /// </summary>
        static void WriteValue(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // The order of the tests matters: bool and char are primitives and must be caught
            // before the IsPrimitive branch, and DateTime, Guid and the like are value types that
            // must be caught before the struct fallback.
            var type = value.GetType();
            // An enum is stored as its number through its underlying type: a byte-based enum
            // holding 3 is written as 3.
            if (value is string)
                writer.WriteStringValue((string) value);
            else if (value is Type)
                writer.WriteStringValue(TypeName((Type) value));
            else if (value is bool)
                writer.WriteBooleanValue((bool) value);
            else if (value is char)
                writer.WriteStringValue(value.ToString());
            else if (type.IsEnum)
                WriteInteger(writer, value, Enum.GetUnderlyingType(type));
            else if (value is float)
            {
                var number = (float) value;
                // A finite float becomes a JSON number; NaN and the infinities are written as
                // strings with the round-trip format and invariant culture, so positive infinity
                // becomes "Infinity", which ReadValue parses back when it finds a string.
                if (float.IsFinite(number))
                    writer.WriteNumberValue(number);
                else
                    writer.WriteStringValue(number.ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double)
            {
                var number = (double) value;
                // Same rule as for float.
                if (double.IsFinite(number))
                    writer.WriteNumberValue(number);
                else
                    writer.WriteStringValue(number.ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is decimal)
                writer.WriteNumberValue((decimal) value);
            else if (type.IsPrimitive)
                WriteInteger(writer, value, type);
            else if (value is DateTime)
                writer.WriteStringValue(((DateTime) value).ToString("O", CultureInfo.InvariantCulture));
            else if (value is DateTimeOffset)
                writer.WriteStringValue(((DateTimeOffset) value).ToString("O", CultureInfo.InvariantCulture));
            else if (value is TimeSpan)
                writer.WriteNumberValue(((TimeSpan) value).Ticks);
            else if (value is Guid)
                writer.WriteStringValue(((Guid) value).ToString());
            else if (type.IsValueType)
                WriteFields(writer, value);
            else
                throw new NotSupportedException("A " + type + " cannot be written as a value.");
        }

        static void WriteInteger(Utf8JsonWriter writer, object value, Type type)
        {
            // IntPtr and UIntPtr are not IConvertible, so they are cast rather than passed to
            // Convert. The type argument is an enum's underlying type, so a ulong-based enum takes
            // the ulong branch, where values above long.MaxValue cannot overflow. Every other
            // integer is widened to long.
            if (value is UIntPtr)
                writer.WriteNumberValue((ulong) (UIntPtr) value);
            else if (type == typeof (ulong))
                writer.WriteNumberValue(Convert.ToUInt64(value, CultureInfo.InvariantCulture));
            else if (value is IntPtr)
                writer.WriteNumberValue((long) (IntPtr) value);
            else
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }

        /// <summary>Writes an object's instance fields (a struct's, or the header's) as a JSON object.</summary>
        static void WriteFields(Utf8JsonWriter writer, object target)
        {
            writer.WriteStartObject();
            foreach (var pair in SaveReflection.GetInstanceFields(target.GetType()))
            {
                writer.WritePropertyName(pair.Key);
                WriteValue(writer, pair.Value.GetValue(target));
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// A type's name as Type.GetType reads it, with the assembly named without its version (left
        /// out for the core library), so that a save outlives an update of the assemblies:
        /// "Namespace.Outer+Inner, Assembly", "System.Collections.Generic.List`1[[Node, Assembly]]".
        /// </summary>
        static string TypeName(Type type)
        {
            // Core library types are named without an assembly, since Type.GetType looks there
            // when no assembly is given.
            if (type.Assembly == typeof (object).Assembly)
                return TypeNameWithoutAssembly(type);
            return TypeNameWithoutAssembly(type) + ", " + type.Assembly.GetName().Name;
        }

        static string TypeNameWithoutAssembly(Type type)
        {
            // An array is named by its element followed by one comma fewer than its rank: int[,]
            // becomes System.Int32[,] and int[] becomes System.Int32[].
            if (type.IsArray)
                return TypeNameWithoutAssembly(type.GetElementType()) + "[" + new string(',', type.GetArrayRank() - 1) + "]";
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                // The definition's FullName holds the arity suffix without arguments; each
                // argument is wrapped in its own brackets because its name carries a comma before
                // its assembly.
                var arguments = type.GetGenericArguments().Select(a => "[" + TypeName(a) + "]");
                return type.GetGenericTypeDefinition().FullName + "[" + string.Join(",", arguments) + "]";
            }
            return type.FullName;
        }

        #endregion

        #region Reading

        public SaveGame ReadSave(Stream stream)
        {
            // All reading happens inside this using, since JsonElement values stop being valid
            // once the document is disposed.
            using (var document = JsonDocument.Parse(stream))
            {
                var root = document.RootElement;

                var headerElement = root.GetProperty("Header");
                // The header is rebuilt from its fields without running its constructor, so fields
                // missing from the file stay at their default values.
                var header = (SaveHeader) ReadFields(headerElement.GetProperty("Fields"), ResolveType(headerElement.GetProperty("Type").GetString()));
                var save = new SaveGame(header);

                int expectedId = 1;
                foreach (var element in root.GetProperty("Objects").EnumerateArray())
                {
                    var data = ReadData(element);
                    // SaveGame finds data by its position, so the ids have to run 1, 2, 3...
                    if (data.Id != expectedId)
                        throw new InvalidDataException("Save data with id " + data.Id + " found where id " + expectedId + " was expected.");
                    save.AddObjectData(data);
                    expectedId++;
                }
                return save;
            }
        }

        ObjectSaveData ReadData(JsonElement element)
        {
            JsonElement isStatic;
            // Id and Type are required; GetProperty throws KeyNotFoundException when either is
            // missing.
            var data = new ObjectSaveData(ResolveType(element.GetProperty("Type").GetString()), element.GetProperty("Id").GetInt32(),
                element.TryGetProperty("Static", out isStatic) && isStatic.GetBoolean());

            foreach (var value in element.GetProperty("Values").EnumerateArray())
            {
                JsonElement typeName;
                object content = null;
                // Without a Type property the value was null when written, so content stays null.
                if (value.TryGetProperty("Type", out typeName))
                    content = ReadValue(value.GetProperty("Value"), ResolveType(typeName.GetString()));
                data.AddValue(value.GetProperty("Name").GetString(), content);
            }

            foreach (var reference in element.GetProperty("References").EnumerateArray())
                data.AddReference(reference.GetProperty("Name").GetString(), reference.GetProperty("Id").GetInt32());

            return data;
        }

        object ReadValue(JsonElement element, Type type)
        {
            // JSON null reads as null whatever the declared type, which covers null strings and
            // empty Nullable fields.
            if (element.ValueKind == JsonValueKind.Null)
                return null;

            // A Nullable<T> field is read as its T: a double? field holding 2.5 goes through the
            // double branch, and the boxed double then sets the field.
            var nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
                type = nullable;

            // The branches follow WriteValue's order, with the same need for bool and char before
            // IsPrimitive and for the named structs before the IsValueType fallback.
            if (type == typeof (string))
                return element.GetString();
            if (typeof (Type).IsAssignableFrom(type))
                return ResolveType(element.GetString());
            if (type == typeof (bool))
                return element.GetBoolean();
            // A char was written as a one-character string, so its first character is the value.
            if (type == typeof (char))
                return element.GetString()[0];
            // ReadInteger gives the underlying number, which Enum.ToObject turns into the enum
            // value even when no named member has that number.
            if (type.IsEnum)
                return Enum.ToObject(type, ReadInteger(element, Enum.GetUnderlyingType(type)));
            // A string here is one of the non-finite values that WriteValue wrote as text.
            if (type == typeof (float))
                return element.ValueKind == JsonValueKind.String
                    ? float.Parse(element.GetString(), CultureInfo.InvariantCulture)
                    : element.GetSingle();
            if (type == typeof (double))
                return element.ValueKind == JsonValueKind.String
                    ? double.Parse(element.GetString(), CultureInfo.InvariantCulture)
                    : element.GetDouble();
            if (type == typeof (decimal))
                return element.GetDecimal();
            // The primitives left at this point are the integer types, IntPtr and UIntPtr.
            if (type.IsPrimitive)
                return ReadInteger(element, type);
            if (type == typeof (DateTime))
                return DateTime.Parse(element.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type == typeof (DateTimeOffset))
                return DateTimeOffset.Parse(element.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type == typeof (TimeSpan))
                return new TimeSpan(element.GetInt64());
            if (type == typeof (Guid))
                return Guid.Parse(element.GetString());
            // Any other struct was written by WriteFields, so it is read back field by field.
            if (type.IsValueType)
                return ReadFields(element, type);
            throw new NotSupportedException("A " + type + " cannot be read as a value.");
        }

        static object ReadInteger(JsonElement element, Type type)
        {
            // ulong and UIntPtr are read as unsigned, so values above long.MaxValue come back
            // intact.
            if (type == typeof (ulong))
                return element.GetUInt64();
            if (type == typeof (UIntPtr))
                return (UIntPtr) element.GetUInt64();
            if (type == typeof (IntPtr))
                return (IntPtr) element.GetInt64();
            // Other integers are read as long and then narrowed; Convert.ChangeType throws
            // OverflowException when the number does not fit, for example 300 for a byte.
            return Convert.ChangeType(element.GetInt64(), type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Makes an object of a type, without running a constructor, and sets the fields given in a
        /// JSON object; a struct comes back boxed.
        /// </summary>
        object ReadFields(JsonElement element, Type type)
        {
            // No constructor or field initializer runs, so a field absent from the JSON is zero or
            // null rather than the value a constructor would give.
            var target = RuntimeHelpers.GetUninitializedObject(type);
            var fields = SaveReflection.GetInstanceFieldMap(type);
            foreach (var property in element.EnumerateObject())
            {
                System.Reflection.FieldInfo field;
                // Properties that name no field of the type are skipped, and each field is read
                // with its declared type, so a nested struct recurses through ReadValue.
                if (fields.TryGetValue(property.Name, out field))
                    field.SetValue(target, ReadValue(property.Value, field.FieldType));
            }
            return target;
        }

        Type ResolveType(string name)
        {
            Type type;
            if (!_types.TryGetValue(name, out type))
            {
                // Passing true makes an unknown name throw TypeLoadException instead of giving
                // null, and the exception skips the Add, so a name that failed is never cached.
                type = Type.GetType(name, true);
                _types.Add(name, type);
            }
            return type;
        }

        #endregion
    }
}

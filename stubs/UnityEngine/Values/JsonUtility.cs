// Stand-in for UnityEngine.JsonUtility: writes the fields Unity serializes (public or [SerializeField],
// not static, const, readonly or [NonSerialized]) of an object as compact JSON.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Covers only serialization: Unity's prettyPrint overload of ToJson, FromJson and
    /// FromJsonOverwrite have no counterpart here. Nested objects are also followed without Unity's
    /// serialization depth limit of ten levels.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            bool first = true;
            // GetFields with NonPublic omits private fields declared in base classes, so a private
            // [SerializeField] field of a parent class is not written here, though Unity writes
            // it.
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                {
                    continue;
                }
                if (!IsSerializable(field.FieldType))
                {
                    continue;
                }
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                WriteString(sb, field.Name);
                sb.Append(':');
                WriteValue(sb, field.GetValue(obj), field.FieldType);
            }
            sb.Append('}');
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (type.IsArray)
            {
                // Accepts arrays or lists whose elements are themselves arrays or lists, such as
                // int[][] or List<List<int>>, and writes them as nested JSON arrays; Unity skips
                // such fields.
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            if (type.Namespace == "UnityEngine" && type.IsValueType)
            {
                return true;
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type);
        }

        static void WriteValue(StringBuilder sb, object value, Type type)
        {
            if (type == typeof(string))
            {
                WriteString(sb, (string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (type == typeof(float))
            {
                sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(double))
            {
                sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(char))
            {
                sb.Append((int)(char)value);
            }
            else if (type.IsEnum)
            {
                sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                if (value != null)
                {
                    bool first = true;
                    foreach (object item in (IList)value)
                    {
                        if (!first)
                        {
                            sb.Append(',');
                        }
                        first = false;
                        WriteValue(sb, item, elementType);
                    }
                }
                sb.Append(']');
            }
            else
            {
                // The serializer never leaves a nested object null.
                if (value == null)
                {
                    value = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                }
                WriteObject(sb, value);
            }
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }
}

// Stand-in for MiniJSON.Json (Calvin Rien's MiniJSON): Deserialize hands on to System.Text.Json and returns
// MiniJSON's shapes; Serialize writes dictionaries, lists, strings, numbers, bools and null; written from src's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Parses JSON into Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool or
        /// null. Returns null for null or text that is not JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                JsonDocumentOptions options = new JsonDocumentOptions();
                options.AllowTrailingCommas = true;
                options.CommentHandling = JsonCommentHandling.Skip;
                using (JsonDocument doc = JsonDocument.Parse(json, options))
                {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    {
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        foreach (JsonProperty property in element.EnumerateObject())
                        {
                            dict[property.Name] = ToObject(property.Value);
                        }
                        return dict;
                    }
                case JsonValueKind.Array:
                    {
                        List<object> list = new List<object>();
                        foreach (JsonElement item in element.EnumerateArray())
                        {
                            list.Add(ToObject(item));
                        }
                        return list;
                    }
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    {
                        string raw = element.GetRawText();
                        long whole;
                        // A number with an exponent but no point, such as 1e5, gives the double
                        // 100000 here, and an integer too large for long gives a double too;
                        // MiniJSON instead parses any number without a point as a long, which
                        // gives 0 for both of these.
                        if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
                        {
                            return whole;
                        }
                        return double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes a value as JSON: dictionaries (keys as text), lists and arrays, strings, numbers, bools and
        /// null; any other value is written as the string of its ToString().
        /// </summary>
        public static string Serialize(object obj)
        {
            StringBuilder builder = new StringBuilder();
            WriteValue(builder, obj);
            return builder.ToString();
        }

        private static void WriteValue(StringBuilder builder, object value)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string)
            {
                WriteString(builder, (string)value);
            }
            else if (value is bool)
            {
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                IDictionary dict = (IDictionary)value;
                builder.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    WriteString(builder, entry.Key.ToString());
                    builder.Append(':');
                    WriteValue(builder, entry.Value);
                    first = false;
                }
                builder.Append('}');
            }
            else if (value is IList)
            {
                builder.Append('[');
                bool first = true;
                foreach (object item in (IList)value)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    WriteValue(builder, item);
                    first = false;
                }
                builder.Append(']');
            }
            else if (value is char)
            {
                WriteString(builder, value.ToString());
            }
            else if (value is float)
            {
                builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double)
            {
                builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is decimal)
            {
                builder.Append(((decimal)value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is int || value is uint || value is long || value is ulong
                || value is short || value is ushort || value is sbyte || value is byte)
            {
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                WriteString(builder, value.ToString());
            }
        }

        // A JSON string; characters outside printable ASCII are written as \uXXXX.
        private static void WriteString(StringBuilder builder, string text)
        {
            builder.Append('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c >= 32 && c <= 126)
                        {
                            builder.Append(c);
                        }
                        else
                        {
                            builder.Append("\\u");
                            builder.Append(((int)c).ToString("x4"));
                        }
                        break;
                }
            }
            builder.Append('"');
        }
    }
}

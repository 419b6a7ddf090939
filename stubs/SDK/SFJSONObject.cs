// Stand-in for SFJSONObject (YiJie channel SDK's Unity helper): a JSON object over a dictionary; written from src's callers.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class SFJSONObject
{
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public SFJSONObject()
    {
    }

    /// <summary>
    /// Reads a JSON object: nested objects become SFJSONObject, strings string, numbers long or double,
    /// arrays List&lt;object&gt;. Text that is not a JSON object leaves it empty.
    /// </summary>
    public SFJSONObject(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind == JsonValueKind.Object)
                {
                    Fill(this, doc.RootElement);
                }
            }
        }
        catch (JsonException)
        {
        }
    }

    /// <summary>The value under the key, or null.</summary>
    public object get(string key)
    {
        object value;
        return values.TryGetValue(key, out value) ? value : null;
    }

    public void put(string key, string value)
    {
        values[key] = value;
    }

    /// <summary>The object as JSON text.</summary>
    public override string ToString()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            JsonWriterOptions options = new JsonWriterOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                Write(writer, this);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private static void Fill(SFJSONObject target, JsonElement element)
    {
        foreach (JsonProperty property in element.EnumerateObject())
        {
            target.values[property.Name] = Read(property.Value);
        }
    }

    private static object Read(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                {
                    SFJSONObject child = new SFJSONObject();
                    Fill(child, element);
                    return child;
                }
            case JsonValueKind.Array:
                {
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(Read(item));
                    }
                    return list;
                }
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                {
                    long whole;
                    if (element.TryGetInt64(out whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                }
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    private static void Write(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is SFJSONObject)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, object> pair in ((SFJSONObject)value).values)
            {
                writer.WritePropertyName(pair.Key);
                Write(writer, pair.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is List<object>)
        {
            writer.WriteStartArray();
            foreach (object item in (List<object>)value)
            {
                Write(writer, item);
            }
            writer.WriteEndArray();
        }
        else if (value is string)
        {
            writer.WriteStringValue((string)value);
        }
        else if (value is bool)
        {
            writer.WriteBooleanValue((bool)value);
        }
        else if (value is long)
        {
            writer.WriteNumberValue((long)value);
        }
        else if (value is double)
        {
            writer.WriteNumberValue((double)value);
        }
        else
        {
            writer.WriteStringValue(value.ToString());
        }
    }
}

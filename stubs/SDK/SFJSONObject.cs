// Stand-in for SFJSONObject (YiJie channel SDK's Unity helper): a JSON object over a dictionary, read and written
// through the MiniJSON stand-in; written from src's callers.
using System.Collections.Generic;

public class SFJSONObject
{
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public SFJSONObject()
    {
    }

    /// <summary>
    /// Reads a JSON object: nested objects become SFJSONObject, the rest as MiniJSON gives them. Text that is not a
    /// JSON object leaves it empty.
    /// </summary>
    public SFJSONObject(string json)
    {
        Dictionary<string, object> read = string.IsNullOrEmpty(json) ? null : MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        if (read != null)
        {
            foreach (KeyValuePair<string, object> pair in read)
            {
                Dictionary<string, object> child = pair.Value as Dictionary<string, object>;
                values[pair.Key] = child != null ? new SFJSONObject(MiniJSON.Json.Serialize(child)) : pair.Value;
            }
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
        Dictionary<string, object> plain = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> pair in values)
        {
            SFJSONObject child = pair.Value as SFJSONObject;
            plain[pair.Key] = child != null ? MiniJSON.Json.Deserialize(child.ToString()) : pair.Value;
        }
        return MiniJSON.Json.Serialize(plain);
    }
}

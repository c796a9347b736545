// Stand-in for the JSONObject script library: the members the promo check reads, parsed with System.Text.Json.
using System;
using System.Text.Json;

public class JSONObject
{
	public float n;
	public string str;

	private JsonElement value;

	// Empty or broken text gives an object with no fields
	public JSONObject(string text)
	{
		try {
			using (JsonDocument doc = JsonDocument.Parse(text))
				Set(doc.RootElement.Clone());
		} catch (Exception) {
		}
	}

	private JSONObject(JsonElement element)
	{
		Set(element);
	}

	private void Set(JsonElement element)
	{
		value = element;
		if (element.ValueKind == JsonValueKind.Number)
			n = element.GetSingle();
		else if (element.ValueKind == JsonValueKind.String)
			str = element.GetString();
	}

	public bool HasField(string name)
	{
		JsonElement field;
		return value.ValueKind == JsonValueKind.Object && value.TryGetProperty(name, out field);
	}

	public JSONObject GetField(string name)
	{
		JsonElement field;
		return HasField(name) && value.TryGetProperty(name, out field) ? new JSONObject(field) : null;
	}

	public override string ToString()
	{
		return value.ValueKind == JsonValueKind.Undefined ? "null" : value.GetRawText();
	}
}

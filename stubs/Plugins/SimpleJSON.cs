// Stand-in for the SimpleJSON plugin: JSON.Parse and the node members the scripts call; System.Text.Json does the parsing.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument document = JsonDocument.Parse(aJSON))
			{
				return new JSONNode(document.RootElement.Clone());
			}
		}
	}

	public class JSONNode
	{
		bool exists;
		JsonElement element;

		// A missing key gives a node with no value.
		internal JSONNode()
		{
		}

		internal JSONNode(JsonElement element)
		{
			exists = true;
			this.element = element;
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement child;
				if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
					return new JSONNode(child);
				return new JSONNode();
			}
		}

		// As SimpleJSON: "true"/"false" read as such, any other non-empty value is true; null, objects, arrays and missing keys are false.
		public bool AsBool
		{
			get
			{
				string value = Value;
				bool v;
				if (bool.TryParse(value, out v))
					return v;
				return !string.IsNullOrEmpty(value);
			}
		}

		string Value
		{
			get
			{
				if (!exists)
					return string.Empty;
				switch (element.ValueKind)
				{
					case JsonValueKind.String:
						return element.GetString();
					case JsonValueKind.Object:
					case JsonValueKind.Array:
					case JsonValueKind.Null:
						return string.Empty;
					default:
						return element.GetRawText();
				}
			}
		}
	}
}

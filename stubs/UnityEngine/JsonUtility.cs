// Stand-in for the Unity engine: JsonUtility through System.Text.Json, public fields only, enums as numbers.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

		public static T FromJson<T>(string json) => (T)Read(JsonDocument.Parse(json).RootElement, typeof(T));

		/// <summary>Objects are made without running a constructor, then their public fields are filled.</summary>
		static object Read(JsonElement element, Type type)
		{
			if (element.ValueKind == JsonValueKind.Null) return null;
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), element.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in element.EnumerateArray()) array.SetValue(Read(item, type.GetElementType()), i++);
				return array;
			}
			if (!type.IsClass || type == typeof(string)) return element.Deserialize(type, options);
			object result = RuntimeHelpers.GetUninitializedObject(type);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (element.TryGetProperty(field.Name, out JsonElement value)) field.SetValue(result, Read(value, field.FieldType));
			}
			return result;
		}
	}
}

/*
 * Turns text of the form "(x, y, z)" or "(x, y, z, w)" back into Unity vectors and quaternions.
 * JsonHelper wraps arrays for JsonUtility, which cannot read or write a bare top-level array.
 */
using System.Globalization;
using UnityEngine;

public class Convert
{
	public static Vector3 Vector3(string sVector)
	{
		// Remove the parentheses
		if (sVector.StartsWith("(") && sVector.EndsWith(")"))
		{
			// Only the outer pair of parentheses is dropped, so "(1.5, 2, -3)" becomes "1.5, 2,
			// -3", and then "1.5,2,-3" after the space removal below.
			sVector = sVector.Substring(1, sVector.Length - 2);
		}
		// Remove the white spaces to parse into string
		sVector = sVector.Replace(" ", "");
		// split the items
		string[] sArray = sVector.Split(',');
		// store as a Vector3
		return new Vector3(
			float.Parse(sArray[0], CultureInfo.InvariantCulture),
			float.Parse(sArray[1], CultureInfo.InvariantCulture),
			float.Parse(sArray[2], CultureInfo.InvariantCulture));
	}

	public static Quaternion Quaternion(string sQuaternion)
	{
		if (sQuaternion.StartsWith("(") && sQuaternion.EndsWith(")"))
		{
			sQuaternion = sQuaternion.Substring(1, sQuaternion.Length - 2);
		}
		// Spaces are kept here because float.Parse skips leading and trailing white space by
		// default. Fewer than four items throws, and any extra items are ignored; the order is x,
		// y, z, w.
		string[] sArray = sQuaternion.Split(',');
		return new Quaternion(
			float.Parse(sArray[0], CultureInfo.InvariantCulture),
			float.Parse(sArray[1], CultureInfo.InvariantCulture),
			float.Parse(sArray[2], CultureInfo.InvariantCulture),
			float.Parse(sArray[3], CultureInfo.InvariantCulture));
	}
}

public static class JsonHelper
{
	public static T[] FromJson<T>(string json)
	{
		// The JSON must be an object holding an "Items" array, such as {"Items":[...]}.
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
		return wrapper.Items;
	}
	public static string ToJson<T>(T[] array)
	{
		Wrapper<T> wrapper = new Wrapper<T>();
		wrapper.Items = array;
		return JsonUtility.ToJson(wrapper);
	}
	[System.Serializable]
	private class Wrapper<T>
	{
		public T[] Items;
	}
}

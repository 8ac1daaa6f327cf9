using System;

public static class ArrayHelper
{
	/// <summary>
	/// Returns a new array of the same element type and the given length, holding the original's
	/// elements; new slots keep their default value (0 for bytes).
	/// </summary>
	public static Array ReDimPreserve(Array original, int length)
	{
		Array result = Array.CreateInstance(original.GetType().GetElementType(), length);
		Array.Copy(original, result, Math.Min(original.Length, length));
		return result;
	}
}

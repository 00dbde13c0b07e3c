using UnityEngine;

namespace DustinHorne.Json.Examples
{
	/// <summary>
	/// BaseClass is 0, the default choice.
	/// </summary>
	public enum JNObjectType
	{
		BaseClass, //Example - creates a JSON object from the highest possible BaseClass
		SubClass   //Example - creates a JSON object from an underlying SubClass
	}
}

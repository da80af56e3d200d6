using System;
namespace Braletix.Microcontroller
{
	/// <summary>
	/// String helpers used by the comms log.
	/// </summary>
	internal class StringFunctions
	{
		#region Internal  Methods

		/// <summary>
		/// Returns the characters of the text in reverse order.
		/// </summary>
		internal static string Reverse(string text)
		{
			char[] chars = text.ToCharArray();
			Array.Reverse(chars);
			return new string(chars);
		}

		/// <summary>
		/// Two uppercase hex digits a byte, no separator.
		/// </summary>
		internal static string ConvertBytesToHexString2(byte[] bytes)
		{
			return Convert.ToHexString(bytes);
		}
		#endregion Internal  Methods
	}
}

namespace Braletix.Microcontroller
{
	/// <summary>
	/// Settings of the USB/WiFi Device Dongle.
	/// </summary>
	internal class Device
	{
		/// <summary>
		/// When on, ComLog writes each event to log.txt. Off by default.
		/// </summary>
		internal static bool LogComs;
	}
}

using System;
using System.Text;
using App.Resources;
using Braletix.Microcontroller;

namespace Example
{
	/// <summary>
	/// Prints the Adler-32 of each argument and logs it through ComLog.
	/// </summary>
	internal class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: Example TEXT [TEXT ...]");
				return 1;
			}
			Device.LogComs = true;
			ComLog log = new ComLog();
			foreach (string arg in args)
			{
				Adler32Checksum adler = new Adler32Checksum();
				adler.Update(Encoding.UTF8.GetBytes(arg));
				Console.WriteLine(arg + " " + adler.Value.ToString("X8"));
				log.LogEvent(arg);
			}
			return 0;
		}
	}
}

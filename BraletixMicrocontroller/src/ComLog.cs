/*
 * Appends communication events to log.txt in encoded form, but only while Device.LogComs is set.
 * LogEvent passes each message to Encode, which runs it through StringFunctions.Reverse, swaps
 * characters using the EncCypher table and follows each character with the hex text of one random
 * byte from getRandomChar.
 */
using System;
using System.Security.Cryptography;
using System.IO;
namespace Braletix.Microcontroller
{
	/// <summary>
	/// This is a class to provide auditing info for a USB/WiFi Device Dongle
	/// </summary>
	internal class ComLog
	{ 
        private StreamWriter sw;
        [System.Runtime.InteropServices.DllImport("winmm.dll")]
        public static extern int timeGetTime();

		#region Constructors

		/// <summary>
		/// The default class constructor.
		/// </summary>
		internal ComLog()
		{
		}
        //destructor
		~ComLog()
		{
            
		}
		#endregion Constructors

        #region Private Functions

        /// <summary>
        /// Turns comms into somthing unreadable
        /// </summary>
        private static string Encode(string message)
        {
          string msg = StringFunctions.Reverse(message);
          string returnMsg = "";
          // Handles one character per pass. For example, if Reverse yields "xy" (characters not in
          // the table), the result is "x", the hex of a random byte, "y", then the hex of another
          // random byte.
          for(int Counter =0; Counter < msg.Length; Counter ++)
          {
            returnMsg = returnMsg + EncCypher(msg.Substring(Counter,1)) +
                        StringFunctions.ConvertBytesToHexString2(getRandomChar());
          }

          return returnMsg;
        }
        
        /// <summary>
        /// Simple encoding table
        /// </summary>
        private static string EncCypher(string data)
        {
          // Matching is exact and case-sensitive. Only 1–9, uppercase A–F and space are replaced;
          // "0", lowercase letters and all other characters come back unchanged.
          switch(data)
          {
            case("1"):
              return ")";
            case("2"):
              return "$";
            case("3"):
              return "@";
            case("4"):
              return ":";
            case("5"):
              return "F";
            case("6"):
              return "R";
            case("7"):
              return "1";
            case("8"):
              return "T";
            case("9"):
              return "D";
            case("A"):
              return "I";
            case("B"):
              return "L";
            case("C"):
              return "^";
            case("D"):
              return "S";
            case("E"):
              return "`";
            case("F"):
              return "_";
            case(" "):
              return "z";
            default:
              return data;
          }
        }
        /// <summary>
        /// Gets one random byte.
        /// </summary>
        public static byte [] getRandomChar()
        {
          // Each call creates a fresh provider and fills a single byte, giving a value from 0 to
          // 255.
          byte[] cArray = new byte[1];
          RNGCryptoServiceProvider rand = new RNGCryptoServiceProvider();
          rand.GetBytes(cArray);
          return cArray;
        }
        #endregion  //private functions

		#region Internal  Methods

        internal void LogEvent(string Data)
        {
            // When LogComs is false, nothing is encoded and no file is opened.
            if (Device.LogComs)
            {
				try 
				{
					// Relative to the current directory, AppendText creates log.txt if it is
					// missing. The using block closes the writer after each event, and the empty
					// catch stops I/O errors from reaching the caller.
					using (sw = File.AppendText("log.txt"))
					{
						sw.WriteLine(Encode(Data));
						sw.Flush();
					}
				}
				catch
				{}
            }
        }
		#endregion Internal  Methods
	}
}

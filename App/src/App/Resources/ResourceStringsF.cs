using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace App.Resources
{
    /// <summary>
    /// Decoded strings stay cached for the lifetime of the application domain. There is no
    /// eviction.
    /// </summary>
    internal static class ResourceStringsF
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache;

        internal static string DecryptStringF(int b, int n, int s)
        {
            // Also seeds the mask, so changing how the key is derived changes both lookup and
            // decoding.
            int key = b ^ 1115455021;
            lock (SyncRoot)
            {
                if (Cache != null && Cache.ContainsKey(key))
                {
                    return Cache[key];
                }
                Assembly assembly = Assembly.GetExecutingAssembly();
                byte[] data;
                using (Stream stream = assembly.GetManifestResourceStream("54255b2c8ac24bd68b5822d7f54ef714"))
                {
                    data = new byte[stream.Length];
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                }
                int offset = n;
                // The offset depends on this token. Signing the assembly with another key
                // misaligns every slice.
                byte[] token = assembly.GetName().GetPublicKeyToken();
                if (token != null && token.Length == 8)
                {
                    unchecked
                    {
                        int tokenLow = System.BitConverter.ToInt32(token, 0);
                        int tokenHigh = System.BitConverter.ToInt32(token, 4);
                        offset ^= tokenLow ^ tokenHigh;
                    }
                }
                else
                {
                    offset ^= 1475642010;
                }
                // Length in bytes of UTF-16 text. 12 bytes give 6 characters. Zero gives an empty
                // string.
                int length = s ^ 506006887;
                byte[] buffer = new byte[length];
                int index = 0;
                for (int position = offset; position < offset + length; position++)
                {
                    buffer[index++] = data[position];
                }
                byte[] mask = new byte[length];
                // The same seed produces the same byte sequence, and that sequence is the mask the
                // stored bytes were XORed with.
                Random random = new Random(key);
                random.NextBytes(mask);
                for (int i = 0; i < length; i++)
                {
                    buffer[i] ^= mask[i];
                }
                string result = Encoding.Unicode.GetString(buffer);
                if (Cache == null)
                {
                    Cache = new Dictionary<int, string>();
                }
                Cache.Add(key, result);
                return result;
            }
        }
    }
}

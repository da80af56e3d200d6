using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace App.Resources
{
    /// <summary>
    /// A single lock guards both the cache lookup and the decode, so a key is decoded once even
    /// under concurrent calls.
    /// </summary>
    internal static class ResourceStringsH
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache;

        internal static string DecryptStringH(int b, int n, int s)
        {
            // Acts as the cache key and as the mask seed, so equal b values share one cached
            // result regardless of n and s.
            int key = b ^ 1404628692;
            lock (SyncRoot)
            {
                if (Cache != null && Cache.ContainsKey(key))
                {
                    return Cache[key];
                }
                Assembly assembly = Assembly.GetExecutingAssembly();
                byte[] data;
                using (Stream stream = assembly.GetManifestResourceStream("86a2cb73f3c34ee8a5e50753c3530bf4"))
                {
                    data = new byte[stream.Length];
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                }
                int offset = n;
                byte[] token = assembly.GetName().GetPublicKeyToken();
                // A missing token, or one that is not 8 bytes long, uses the fixed value in the
                // else branch in place of the token halves.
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
                    offset ^= 1401391264;
                }
                // Byte count of UTF-16 text: 14 bytes give 7 characters.
                int length = s ^ 464220622;
                byte[] buffer = new byte[length];
                int index = 0;
                for (int position = offset; position < offset + length; position++)
                {
                    buffer[index++] = data[position];
                }
                byte[] mask = new byte[length];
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
                // No duplicate is possible here, because the miss check ran under this same lock.
                Cache.Add(key, result);
                return result;
            }
        }
    }
}

using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace App.Resources
{
    /// <summary>
    /// Decodes one string from a single embedded resource. One lock covers both the cache lookup
    /// and the decode, so each key is decoded at most once.
    /// </summary>
    internal static class ResourceStringsA
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache;

        internal static string DecryptStringA(int b, int n, int s)
        {
            // The derived key is both the cache key and the mask seed, so a cache hit depends on b
            // alone and ignores n and s.
            int key = b ^ 1137369136;
            lock (SyncRoot)
            {
                if (Cache != null && Cache.ContainsKey(key))
                {
                    return Cache[key];
                }
                Assembly assembly = Assembly.GetExecutingAssembly();
                byte[] data;
                using (Stream stream = assembly.GetManifestResourceStream("e6dbc31f329e4d45967f329845b8c94e"))
                {
                    data = new byte[stream.Length];
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                }
                int offset = n;
                byte[] token = assembly.GetName().GetPublicKeyToken();
                if (token != null && token.Length == 8)
                {
                    unchecked
                    {
                        int tokenLow = System.BitConverter.ToInt32(token, 0);
                        int tokenHigh = System.BitConverter.ToInt32(token, 4);
                        // A different signing key gives different token halves and so shifts every
                        // offset. The stored bytes only line up with the token they were built
                        // for.
                        offset ^= tokenLow ^ tokenHigh;
                    }
                }
                else
                {
                    offset ^= 472486461;
                }
                // Counts bytes of UTF-16 text: 10 bytes give 5 characters.
                int length = s ^ 1883342768;
                byte[] buffer = new byte[length];
                int index = 0;
                for (int position = offset; position < offset + length; position++)
                {
                    buffer[index++] = data[position];
                }
                byte[] mask = new byte[length];
                // A given seed yields the same mask each time, and XOR undoes itself, so this
                // restores the stored bytes.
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

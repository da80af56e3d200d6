using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace App.Resources
{
    /// <summary>
    /// Each string is recovered from one slice of its resource. The result is kept so it is decoded
    /// only once per key.
    /// </summary>
    internal static class ResourceStringsG
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache;

        internal static string DecryptStringG(int b, int n, int s)
        {
            // A cache hit on this key returns immediately, without reading the resource or using n
            // and s.
            int key = b ^ 1296493043;
            lock (SyncRoot)
            {
                if (Cache != null && Cache.ContainsKey(key))
                {
                    return Cache[key];
                }
                Assembly assembly = Assembly.GetExecutingAssembly();
                byte[] data;
                using (Stream stream = assembly.GetManifestResourceStream("ed9826092b464fa69561e7a2c0ce5130"))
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
                        // Folding both halves of the 8-byte token into the offset ties slice
                        // positions to the signing key.
                        offset ^= tokenLow ^ tokenHigh;
                    }
                }
                else
                {
                    offset ^= 1573776287;
                }
                int length = s ^ 344766408;
                byte[] buffer = new byte[length];
                int index = 0;
                // A slice past the resource end throws before the cache is touched, so a later
                // call retries the decode.
                for (int position = offset; position < offset + length; position++)
                {
                    buffer[index++] = data[position];
                }
                byte[] mask = new byte[length];
                Random random = new Random(key);
                // The mask length matches the slice. The i-th mask byte unscrambles the i-th
                // stored byte.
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

using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace App.Resources
{
    /// <summary>
    /// Returns the text at a scrambled position and length in its resource. Repeat calls with the
    /// same b come from the cache.
    /// </summary>
    internal static class ResourceStringsC
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache;

        internal static string DecryptStringC(int b, int n, int s)
        {
            // Key depends on b alone. The lookup below ignores n and s once this key is cached.
            int key = b ^ 894149311;
            lock (SyncRoot)
            {
                if (Cache != null && Cache.ContainsKey(key))
                {
                    return Cache[key];
                }
                Assembly assembly = Assembly.GetExecutingAssembly();
                byte[] data;
                using (Stream stream = assembly.GetManifestResourceStream("e195212dcf404667b76e5f0a3ff27ae4"))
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
                        // Read in machine byte order, so the token's bytes 0–3 and 4–7 each become
                        // one int before being combined.
                        int tokenLow = System.BitConverter.ToInt32(token, 0);
                        int tokenHigh = System.BitConverter.ToInt32(token, 4);
                        offset ^= tokenLow ^ tokenHigh;
                    }
                }
                else
                {
                    offset ^= 715543324;
                }
                // A result that is negative makes the buffer allocation throw. Zero yields an
                // empty string, which is still cached.
                int length = s ^ 1934496254;
                byte[] buffer = new byte[length];
                int index = 0;
                for (int position = offset; position < offset + length; position++)
                {
                    buffer[index++] = data[position];
                }
                byte[] mask = new byte[length];
                Random random = new Random(key);
                // The mask must be exactly as long as the slice. Every byte position is
                // unscrambled by the mask byte at the same index.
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

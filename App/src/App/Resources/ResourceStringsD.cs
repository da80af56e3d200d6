using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace App.Resources
{
    /// <summary>
    /// Each key is decoded once under the lock. After that, lookups only read the dictionary.
    /// </summary>
    internal static class ResourceStringsD
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache;

        internal static string DecryptStringD(int b, int n, int s)
        {
            // Serves as the cache key and also as the mask seed, tying each cached string to one b
            // value.
            int key = b ^ 889481034;
            lock (SyncRoot)
            {
                if (Cache != null && Cache.ContainsKey(key))
                {
                    return Cache[key];
                }
                Assembly assembly = Assembly.GetExecutingAssembly();
                byte[] data;
                using (Stream stream = assembly.GetManifestResourceStream("d8e83b8d969c4ffca4c3fa49427effca"))
                {
                    data = new byte[stream.Length];
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                }
                int offset = n;
                byte[] token = assembly.GetName().GetPublicKeyToken();
                // When signed, the offset comes from n and the token. Otherwise it comes from n
                // and the constant in the else branch. Re-signing moves every slice.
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
                    offset ^= 1282728673;
                }
                // Length in bytes. Since UTF-16 uses two bytes per character, 8 bytes give 4
                // characters.
                int length = s ^ 1335923741;
                byte[] buffer = new byte[length];
                int index = 0;
                for (int position = offset; position < offset + length; position++)
                {
                    buffer[index++] = data[position];
                }
                byte[] mask = new byte[length];
                Random random = new Random(key);
                random.NextBytes(mask);
                // XOR with the same mask that produced the stored bytes gives back the original
                // UTF-16 bytes.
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

/*
 * Serves a string for an id from a static cache, or on a miss decodes it from a named embedded
 * resource. The whole resource is read into memory on every miss, so each id costs one full read
 * only once. The start of the string shifts with the caller's public key token, and the bytes are
 * XORed with a Random stream seeded from the id and then decoded as UTF-16.
 */
namespace ResourceStrings
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;

    internal static class ResourceStringLookup
    {
        private static Dictionary<int, string> cache;

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static string LoadString(int id, int offset, int size)
        {
            // This value is used as both the cache key and the keystream seed.
            int key = id ^ 626895819;
            if ((cache != null) && cache.ContainsKey(key))
            {
                return cache[key];
            }
            byte[] buffer;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            using (Stream stream = executingAssembly.GetManifestResourceStream("ba589bd01d65417a9e1f455c484d1a26"))
            {
                buffer = new byte[stream.Length];
                stream.Read(buffer, 0, Convert.ToInt32(stream.Length));
            }
            int srcOffset = offset;
            Assembly callingAssembly = Assembly.GetCallingAssembly();
            byte[] publicKeyToken = callingAssembly.GetName().GetPublicKeyToken();
            if ((publicKeyToken != null) && (publicKeyToken.Length == 8))
            {
                int tokenLow = BitConverter.ToInt32(publicKeyToken, 0);
                int tokenHigh = BitConverter.ToInt32(publicKeyToken, 4);
                srcOffset ^= tokenLow ^ tokenHigh;
            }
            else
            {
                // Callers with no 8-byte token, such as unsigned assemblies, all shift the start
                // by this same constant.
                srcOffset ^= 1736305226;
            }
            int length = size ^ 239195371;
            byte[] dst = new byte[length];
            int position = 0;
            for (int i = srcOffset; i < (srcOffset + length); i++)
            {
                dst[position++] = buffer[i];
            }
            byte[] keyStream = new byte[length];
            // The seed alone fixes the keystream, so the same id always unmasks the same way.
            Random random = new Random(key);
            random.NextBytes(keyStream);
            for (int j = 0; j < length; j++)
            {
                dst[j] = (byte) (dst[j] ^ keyStream[j]);
            }
            // Results are cached only after a full decode, so a call that throws leaves nothing in
            // the cache.
            string str = Encoding.Unicode.GetString(dst);
            if (cache == null)
            {
                cache = new Dictionary<int, string>();
            }
            cache.Add(key, str);
            return str;
        }
    }
}

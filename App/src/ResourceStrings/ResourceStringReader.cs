/*
 * Returns a UTF-16 string stored XOR-masked in one embedded resource of the executing assembly,
 * and caches it per id. On a cache miss it reads the whole resource and finds the start of the
 * string from the offset and the caller's public key token. It then unmasks the bytes with a
 * keystream seeded from the id and decodes them.
 */
namespace ResourceStrings
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;

    internal static class ResourceStringReader
    {
        /// <summary>
        /// Created on the first miss and keyed by the masked id; entries are never removed.
        /// </summary>
        private static Dictionary<int, string> cache;

        /// <summary>
        /// Synchronized locks the type for the whole call, so the check on cache and the later Add
        /// cannot interleave across threads.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal static string LoadString(int id, int offset, int size)
        {
            int key = id ^ 546245253;
            if ((cache != null) && cache.ContainsKey(key))
            {
                return cache[key];
            }
            byte[] buffer;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            using (Stream stream = executingAssembly.GetManifestResourceStream("6eda0cd251a947668a0f85253ca2be89"))
            {
                buffer = new byte[stream.Length];
                stream.Read(buffer, 0, Convert.ToInt32(stream.Length));
            }
            int srcOffset = offset;
            // The token comes from the assembly whose method called LoadString, so the same offset
            // selects different bytes for callers signed with different keys.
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
                srcOffset ^= 1884634384;
            }
            int length = size ^ 1095952245;
            byte[] dst = new byte[length];
            int position = 0;
            for (int i = srcOffset; i < (srcOffset + length); i++)
            {
                dst[position++] = buffer[i];
            }
            byte[] keyStream = new byte[length];
            // Random with a fixed seed repeats its byte sequence, so the keystream can be rebuilt
            // and the XOR undone.
            Random random = new Random(key);
            random.NextBytes(keyStream);
            for (int j = 0; j < length; j++)
            {
                dst[j] = (byte) (dst[j] ^ keyStream[j]);
            }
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

using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace App.Resources
{
    /// <summary>
    /// The lock spans the check, the decode and the insert, so concurrent callers never decode the
    /// same key twice or corrupt the dictionary.
    /// </summary>
    internal static class ResourceStringsE
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache;

        internal static string DecryptStringE(int b, int n, int s)
        {
            // The cache is keyed on this value only. Differing n or s for the same b return the
            // first result.
            int key = b ^ 1419102404;
            lock (SyncRoot)
            {
                if (Cache != null && Cache.ContainsKey(key))
                {
                    return Cache[key];
                }
                Assembly assembly = Assembly.GetExecutingAssembly();
                byte[] data;
                using (Stream stream = assembly.GetManifestResourceStream("5d53639a0a8846c4afade432ef0d4b23"))
                {
                    data = new byte[stream.Length];
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                }
                int offset = n;
                byte[] token = assembly.GetName().GetPublicKeyToken();
                // A token of any length other than 8 bytes switches to the fixed offset mask in
                // the else branch.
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
                    offset ^= 1954521142;
                }
                int length = s ^ 413943098;
                byte[] buffer = new byte[length];
                int index = 0;
                // Copies bytes offset through offset + length − 1. An out-of-range slice throws
                // and leaves the cache unchanged.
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
                // Created lazily on the first miss, so callers that never miss never allocate it.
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

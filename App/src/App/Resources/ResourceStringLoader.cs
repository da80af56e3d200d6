using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;

namespace App.Resources
{
    //取附加文件二进制内容公共方法
    internal static class ResourceStringLoader
    {
        private static readonly object oLock = new object();
        private static Dictionary<int, string> sFiles = null;
        #region 取附加文件二进制内容公共方法
        /// <summary>
        /// 取附加文件二进制内容公共方法
        /// </summary>
        internal static string LoadString(int fId, int offset, int length)
        {
            lock (oLock)
            {
                // This value is both the cache key and the Random seed, so changing the constant
                // changes both. Offset and length are not part of the key, so a cached id returns
                // its stored text whatever they are.
                int md5 = fId ^ 1693234475;
                //文件已经读取过，就直接返回
                if (sFiles != null && sFiles.ContainsKey(md5))
                    return sFiles[md5];

                Assembly asm = Assembly.GetExecutingAssembly();
                using (Stream stream = asm.GetManifestResourceStream("6283b081c0e847148379a4fc934237e4"))
                {
                    byte[] bts0 = new byte[stream.Length];
                    stream.Read(bts0, 0, Convert.ToInt32(stream.Length));
                    int offset0 = offset;
                    // The offset is masked with the two halves of the strong-name token, so
                    // signing with another key moves every read. Unsigned builds use the fixed
                    // constant instead.
                    byte[] pk1 = asm.GetName().GetPublicKeyToken();
                    if (pk1 != null && pk1.Length == 8)
                    {
                        int a = BitConverter.ToInt32(pk1, 0);
                        int b = BitConverter.ToInt32(pk1, 4);
                        offset0 = offset0 ^ a ^ b;
                    }
                    else { offset0 = offset0 ^ 1932437292; }

                int length0 = length ^ 1444107305;
                byte[] bts = new byte[length0];
                int k = 0;
                for (int i = offset0; i < offset0 + length0; i++)
                {
                    bts[k++] = bts0[i];
                }
                //异或解出真正的数据
                byte[] bxzs = new byte[length0];
                // Decryption relies on Random always producing the same byte sequence for the same
                // seed.
                Random rd = new Random(md5);
                rd.NextBytes(bxzs);
                for (int i = 0; i < length0; i++)
                {
                    bts[i] ^= bxzs[i];
                }
                string s = Encoding.Unicode.GetString(bts);
                if (sFiles == null) { sFiles = new Dictionary<int, string>(); }
                sFiles.Add(md5, s);
                return s;
            }
            }
        }
        #endregion
    }
}

// Stand-in for Unity IAP's receipt validation helper (UnityEngine.Purchasing.Security). It exists only so
// that the app's AppleTangle compiles: it decodes nothing.
using System;

namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            throw new NotSupportedException("Receipt validation data is not decoded by this stand-in.");
        }
    }
}

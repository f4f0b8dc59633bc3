/*
 * Holds an embedded byte table, decoded from Base64 once when the type is first used. Data passes
 * this table together with the order array and key to a static helper and returns the bytes it
 * produces. Nothing here caches that result, so each call to Data repeats the work.
 */
using System;
namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// The Base64 text is converted in a static initializer. Invalid text would therefore throw
        /// during type initialization, and every later use of the class would fail.
        /// </summary>
        private static byte[] data = Convert.FromBase64String("S0Ck0nqZVYUKyOntFRrRkxDKtw/RQ+Mt9Zf2xBYgEGtn0AeAwggV42AqrUUwDLrRFaeR6gZ84CemIbUWuVHWav4pFXLy/rGuaOHf7lJpnRGusrv+nbusqre4t72/qrexsP6fq6q3uLe9v6q7/ryn/r+wp/6uv6yqlwaoQe3Ku3+pShfz3N3f3t99XN9eyvUOt5lKqNcgKrVT8J54KZmTodju0djdi8PN398h2tvu3d/fIe7D09jX9FiWWCnT39/b297dXN/f3oK8srv+raq/sLq/rLr+qruss63+v+P4uf5U7bQp01wRADV98SeNtIW6rL+9qre9u/6tqr+qu7O7sKqt8O7t6ITuvO/V7tfY3Yva2M3ci43vzdrYzdyLje/N7s/Y3Yva1M3Un66u7s/Y3Yva1M3Un66usrv+l7C98O/ZMqPnXVWN/g3mGm9hRJHUtSH1Iq6yu/6MsbGq/p2f7sDJ0+7o7ursVcdXACeVsivZdfzu3DbG4CaO1w0H6KEfWYsHeUdn7JwlBguvQKB/jNjdi8PQ2sjayvUOt5lKqNcgKrVT/rG4/qq2u/6qtruw/r+urrK3vb8eve2pKeTZ8og1BNH/0ARkrceRa3YCoPzrFPsLB9EItQp8+v3PKX9yuuv9y5XLh8NtSikoQkARjmQfho6n/r+trauzu63+v729u66qv7C9u2nFY02c+sz0GdHDaJNCgL0WlV7J8J54KZmTodaA7sHY3YvD/drG7sj+nZ/uXN/87tPY1/RYllgp09/f3/ju+tjdi9rVzcOfrq6yu/6du6yqwU8FwJmONdszgKda8zXofImSizJc397Y1/RYllgpvbrb3+5fLO702NaA7lzfz9jdi8P+2lzf1u5c39ruUa1fvhjFhdfxTGwmmpYuvuZAyyuk7lzfqO7Q2N2Lw9Hf3yHa2t3c36GfdkYnDxS4Qvq1zw59ZTrF9B3Bsrv+l7C98O/47vrY3Yva1c3Dn67BW11bxUfjmeksd0WeUPIKb07MBvL+vbusqre4t72/qrv+rrGyt72nm6DBkrWOSJ9XGqq81c5dn1ntVF91fa9MmY2LH3Hxn20mJT2uEzh9kuvs7+ru7eiEydPt6+7s7ufs7+ru/r+wuv69u6yqt7i3vb+qt7Gw/q7x7l8d2Nb12N/b29nc3O5faMRfbcjuytjdi9rdzdOfrq6yu/6MsbGqF8esK4PQC6GBRSz73WSLUZOD0y+wuv69sbC6t6q3sbCt/rG4/qutu7e4t72/qrexsP6fq6q2say3qqfv7lzaZe5c3X1+3dzf3Nzf3O7T2NepqfC/rq6yu/C9sbPxv66usru9v9ve3Vzf0d7uXN/U3Fzf3946T3fXh3nb16LJnojPwKoNaVX95Zl9C7GMu7K3v7C9u/6xsP6qtret/r27rPo8NQ9prgHRmz/5FC+zpjM5a8nJ6EeS86ZpM1JFAi2pRSyoDKnukR9r5HMq0dDeTNVv/8jwqgvi0wW8yPRYllgp09/f29ve7rzv1e7X2N2Lb+6GMoTa7FK2bVHDALutIbmAu2LW9djf29vZ3N/IwLaqqq6t5PHxqaq2say3qqfvyO7K2N2L2t3N05+ujnRUCwQ6Ig7X2eluq6v/");
        /// <summary>
        /// Order and key are consumed only by the helper and have meaning only together with this
        /// exact data, so change all three together or not at all.
        /// </summary>
        private static int[] order = { 18,22,50,21,4,39,27,32,29,47,42,56,46,29,50,47,51,27,51,58,30,41,57,54,30,40,59,31,29,42,47,34,33,55,42,42,41,49,44,40,47,55,45,49,46,58,49,56,51,55,50,52,55,53,55,55,57,59,58,59,60 };
        private static int key = 222;

        public static byte[] Data()
        {
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}

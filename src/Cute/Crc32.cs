/*
 * Computes the standard CRC-32 checksum over byte or int arrays, using a lookup table built once
 * in the static constructor.
 */
namespace Cute
{
    /// <summary>
    /// CRC32値を計算する.
    /// </summary>
	internal class Crc32 
	{
        /// <summary>
        /// CRC32計算テーブル.
        /// </summary>
        private static uint[] table;

        /// <summary>
        /// static constructor.
        /// </summary>
        static Crc32()
        {
            table = new uint[256];

            for (uint u = 0; u < 256; u++)
            {
                uint uc = u;
                for (int i = 0; i < 8; i++)
                {
                    // Eight shift-and-XOR steps per byte value with the reflected polynomial fill
                    // each table entry.
                    uc = ((uc & 1) == 1) ? (0xedb88320 ^ (uc >> 1)) : (uc >> 1);
                }
                table[u] = uc;
            }
        }

        /// <summary>
        /// CRC32計算.
        /// </summary>
        /// <param name="buf">バッファー</param>
        /// <param name="length">データ長</param>
        /// <returns>CRC32値</returns>
        public static uint Calc(byte[] buf, int length = -1)
        {
            uint crc32 = 0xffffffff;

            // A negative length, the default, means the whole buffer; a length past the end throws
            // IndexOutOfRangeException.
            length = (length >= 0) ? length : buf.Length;
            for (int i = 0; i < length; i++)
            {
                crc32 = table[(crc32 ^ buf[i]) & (0xff)] ^ (crc32 >> 8);
            }
            // Starting from all ones and XORing with all ones at the end gives the usual result,
            // e.g. the ASCII bytes of 123456789 yield 0xCBF43926.
            return crc32 ^ 0xffffffff;
        }

        /// <summary>
        /// CRC32計算.
        /// </summary>
        /// <param name="buf">バッファー</param>
        /// <param name="length">データ長</param>
        /// <returns>CRC32値</returns>
        public static uint Calc(int[] buf, int length = -1)
        {
            uint crc32 = 0xffffffff;

            length = (length >= 0) ? length : buf.Length;
            for (int i = 0; i < length; i++)
            {
                int tmp = buf[i];
                // Each int is fed as four bytes, lowest first; masking with 0xff drops the sign
                // bits that shifting a negative value brings in.
                crc32 = table[((crc32 ^ (tmp >>  0)) & 0xff)] ^ (crc32 >> 8);
                crc32 = table[((crc32 ^ (tmp >>  8)) & 0xff)] ^ (crc32 >> 8);
                crc32 = table[((crc32 ^ (tmp >> 16)) & 0xff)] ^ (crc32 >> 8);
                crc32 = table[((crc32 ^ (tmp >> 24)) & 0xff)] ^ (crc32 >> 8);
            }
            return crc32 ^ 0xffffffff;
        }
	}
}

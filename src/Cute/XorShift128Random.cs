/*
 * Xorshift generator over four 32-bit state words. Only x must be given and the others default to
 * fixed constants; each Next shifts the words along and returns the new w.
 */
namespace Cute
{
	internal class XorShift128Random
	{
		public XorShift128Random(uint x, uint y = 362436069U, uint z = 521288629U, uint w = 88675123U)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public uint Next()
		{
			uint t = this.x ^ this.x << 11;
			this.x = this.y;
			this.y = this.z;
			this.z = this.w;
			this.w = (this.w ^ this.w >> 19 ^ (t ^ t >> 8));
			return this.w;
		}

		private uint x;

		private uint y;

		private uint z;

		private uint w;
	}
}

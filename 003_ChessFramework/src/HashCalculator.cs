namespace ChessFrameWork
{
	/// <summary>
	/// Keys of positions given as 64 piece bytes, a square each (see Chess.SquareIndex), each below 16.
	/// </summary>
	public static class HashCalculator
	{
		/// <summary>
		/// A 24-byte blob is an occupancy mask (bit i of byte i/8 for square i), then the pieces of
		/// the occupied squares in square order, a nibble each, high nibble first.
		/// </summary>
		public static void _PosFromBlob(byte[] _blob, byte[] _pos)
		{
			int k = 16; // nibble index: the pieces start at byte 8
			for (int i = 0; i < 64; i++)
			{
				_pos[i] = 0;
				if (((_blob[i >> 3] >> (i & 7)) & 1) != 0)
				{
					_pos[i] = (byte)((k & 1) == 0 ? _blob[k >> 1] >> 4 : _blob[k >> 1] & 15);
					k++;
				}
			}
		}

		/// <summary>
		/// The 32-byte key: two squares a byte, the first in the high nibble; no two positions share
		/// one.
		/// </summary>
		public static void GetHashFromPosition(byte[] _pos, byte[] _hash)
		{
			for (int i = 0; i < 32; i++)
				_hash[i] = (byte)((_pos[2 * i] << 4) | (_pos[2 * i + 1] & 15));
		}

		public static int memcmp(byte[] _a, byte[] _b)
		{
			for (int i = 0; i < _a.Length; i++)
				if (_a[i] != _b[i])
					return _a[i] - _b[i];
			return 0;
		}
	}
}

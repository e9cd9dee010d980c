// Stands in for ComponentAce.Compression.Libs.zlib.ZOutputStream (inflate mode only), handing on to
// System.IO.Compression.ZLibStream.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
	/// <summary>
	/// Takes zlib data written to it and writes the inflated bytes to the wrapped stream when closed.
	/// </summary>
	public class ZOutputStream : Stream
	{
		readonly Stream m_stmOut;
		readonly MemoryStream m_stmIn = new MemoryStream();
		bool m_bClosed;

		public ZOutputStream(Stream _stmOut) { m_stmOut = _stmOut; }

		public override void Write(byte[] _buf, int _off, int _cnt) { m_stmIn.Write(_buf, _off, _cnt); }

		protected override void Dispose(bool _bDisposing)
		{
			if (_bDisposing && !m_bClosed)
			{
				m_bClosed = true;
				m_stmIn.Position = 0;
				using (var z = new ZLibStream(m_stmIn, CompressionMode.Decompress))
					z.CopyTo(m_stmOut);
			}
			base.Dispose(_bDisposing);
		}

		public override bool CanRead => false;
		public override bool CanSeek => false;
		public override bool CanWrite => !m_bClosed;
		public override long Length => throw new NotSupportedException();
		public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		public override void Flush() { }
		public override int Read(byte[] _buf, int _off, int _cnt) => throw new NotSupportedException();
		public override long Seek(long _off, SeekOrigin _org) => throw new NotSupportedException();
		public override void SetLength(long _len) => throw new NotSupportedException();
	}
}

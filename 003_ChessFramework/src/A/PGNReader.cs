/*
 * Scans a PGN string with a cursor. The Peek and Shift helpers return the current character, or
 * '\0' when input ends or the character fails a test, and only Shift advances Pos. ReadToWhile and
 * ReadLoop build on them to collect runs of characters in one reused StringBuilder. TestChar and
 * TryReadMove attempt a match and restore Pos when it fails.
 */
using System;
using System.Text;
 
namespace A
{
	//
	// Summary:
	//     Run-time parser of PGN format.
	// 
	internal class PGNReader
	{
		private string m_sInput;
		private int m_nPos;
		private bool m_bIgnoreTask;
		private StringBuilder m_sbBuffer = new StringBuilder();

		public PGNReader(string s) {
			m_sInput = s;
		}

        public int Pos
        {
            get => m_nPos;
            set => m_nPos = value;
        }

		/// <summary>
		/// '\0' means both end of input and no match, so a literal NUL character in the input also
		/// stops every read.
		/// </summary>
		private char PeekChar() {
			if (m_nPos >= m_sInput.Length) {
				return '\0';
			}
			return m_sInput[m_nPos];
		}
		private char ShiftChar() {
			var c = PeekChar();
			if (c != '\0') { m_nPos++; }
			return c;
		}
		private char PeekChar(char _cExpected) {
			if (m_nPos >= m_sInput.Length) {
				return '\0';
			}
			char c = m_sInput[m_nPos];
			return (c == _cExpected) ? c : '\0';
		}
		private char ShiftChar(char _cExpected) {
			var c = PeekChar(_cExpected);
			if (c != '\0') { m_nPos++; }
			return c;
		}

		private char ShiftChar(Predicate<char> _cPred) {
			var c = PeekChar(_cPred);
			if (c != '\0') { m_nPos++; }
			return c;
		}

		private char PeekChar(Predicate<char> _cPred) {
			if (m_nPos >= m_sInput.Length) {
				return '\0';
			}
			var c = m_sInput[m_nPos];
			return _cPred(c) ? c : '\0';
		}

		private string ReadToWhile(char _cStart, Predicate<char> _cWhile)
		{
			// The shared buffer is cleared on each call, and ToString returns a separate copy, so
			// earlier results are unaffected.
			var sb = m_sbBuffer.Clear();
			sb.Append(_cStart);
			return ReadLoop(_cWhile, sb);
		}

		private string ReadToWhile(Func<StringBuilder, char, bool> _cPred)
		{
			// Passes the predicate the text read so far, which CommentEmpty needs so it can look
			// back at it.
			var cPred = new Predicate<char>(c => _cPred(m_sbBuffer, c));
			return ReadToWhile(cPred);
		}

		private string ReadToWhile(Predicate<char> _cWhile)
		{
			var sb = m_sbBuffer.Clear();
			return ReadLoop(_cWhile, sb);
		}

		private string ReadLoop(Predicate<char> _cWhile, StringBuilder _sb) {
			for (char c = ShiftChar(_cWhile); c != '\0'; c = ShiftChar(_cWhile))
				_sb.Append(c);
			return _sb.ToString();
		}

		private bool TestChar(string _sConstant)
        {
            var pos = m_nPos;
            // Matching starts at index 1, so the first character of the constant counts as already
            // consumed. For "O-O" after an 'O', the input "-O" moves nIndex to 3 and matches;
            // otherwise Pos is restored.
            int nIndex = 1;
            Predicate<char> pred = c => {
                if (nIndex == _sConstant.Length)
                    return false;
                if (c == _sConstant[nIndex]) {
                    ++nIndex;
                    return true;
                }
                return false;
            };
            for (char c = ShiftChar(pred); c != '\0'; c = ShiftChar(pred)) {}
			var matched = nIndex == _sConstant.Length;
			if (!matched) {
				m_nPos = pos;
			}
            return matched;
        }
        
		private static bool CommentEmpty(StringBuilder _sb, char _c) {
			// Reading continues until a ']' whose last non-blank predecessor is '"'. That ']' is
			// not consumed, and a ']' after empty or blank text does not stop the read.
			if (_c == ']') {
				for (int i = _sb.Length - 1; i >= 0; i--) {
					char cx = _sb[i];
					if (!char.IsWhiteSpace(cx)) {
						if (cx == '"')
							return false;
						return true;
					}
				}
			}
			return true;
		}

		private string ReadCommentString()
		{
			return ReadToWhile(CommentEmpty);
		}

		private static bool IsCol(char c) {
			return c >= 'a' && c <= 'h';
		}
		private static bool IsRow(char c) {
			return c >= '1' && c <= '8';
		}

		private static bool IsPromPiecePrefix(char c) {
			return c == 'K' || c == 'N' || c == 'Q' || c == 'R' || c == 'B';
		}

		private bool TryReadMove(char c, out string _sMove)
		{
			var nPos = m_nPos;
			// The already-consumed c starts the text, and castle letters are not in the accepted
			// set. After 'e' is consumed, the input "4 " yields "e4" (length 2, so a move), while
			// a lone "e" rewinds Pos.
			_sMove = ReadToWhile(c, c1 =>
				c1 == '-' ||
				c1 == '=' ||
				c1 == 'x' ||
				IsPromPiecePrefix(c1) ||
				IsCol(c1) ||
				IsRow(c1)
			);
			var isMove = _sMove.Length > 1;
			if (!isMove) m_nPos = nPos;
			return isMove;
		}
	}


}

/*
 * Reads one line a character at a time, taking \r\n, \r or \n as its end, and returns null when
 * the stream ends before a line end.
 */
using System;
using System.IO;
using System.Text;

namespace ChessFrameWork {
    internal static class TextReaderExtensions {

        public static String ReadLineStrict(this TextReader _reader) {
            StringBuilder sb = new StringBuilder();

            Boolean lineEnded = false;

            while (true) {
                Int32 ch = _reader.Read();
                if (ch < 0) {
                    break;
                }
                else if (ch == '\r' || ch == '\n') {
                    // A line feed after a carriage return belongs to the same line end.
                    if (ch == '\r' && _reader.Peek() == '\n') {
                        _reader.Read();
                    }
                    lineEnded = true;
                    break;
                }
                else {
                    sb.Append((Char) ch);
                }
            }
            // Characters read before end of stream without a terminator are not returned; an empty
            // line still gives an empty string.
            if (!lineEnded) {
                return null;
            }

            return sb.ToString();
        }
    }

}

/*
 * Holds a text annotation made of a text-type byte, a language-code byte and a UTF-8 string, and
 * reads and writes it as the body of an annotation record. CalcAnnoLen counts the two header bytes
 * plus the text's UTF-8 byte count. ReadFromDataBuffer subtracts those two bytes from the length
 * it is given to size the text. Clone and Equals cover the same three fields on top of the base
 * class.
 */
using System;
using System.Text;
using FrameWork;

namespace ChessFrameWork
{
	public class TextAnno : AnnoRec
	{
		protected ushort m_usTextType;
		protected ushort m_usLanguageCode = 0;
		protected string m_strText = "";
		
		/// <summary>
		/// The default constructor leaves m_usTextType at 0 while the base gets AT_POSTTEXT.
		/// </summary>
		public TextAnno()
            : base(AnnoType.AT_POSTTEXT)
		{
		}

        public TextAnno(AnnoType _textType)
            : base(_textType)
		{
            m_usTextType = (ushort)_textType;
		}

		public ushort GetTextType() {return m_usTextType;}
		public ushort GetLanguageID() {return m_usLanguageCode;}
		public string GetText() {return m_strText;}
		public void SetText(string newText) {m_strText = newText;}

		public string Text
		{
			get { return m_strText; }
			set { m_strText = value; }
		}

		public ushort TextType
		{
			get { return m_usTextType; }
			set { m_usTextType = value; }
		}

		public ushort LangID
		{
			get { return m_usLanguageCode; }
			set { m_usLanguageCode = value; }
		}

		public override bool ReadFromDataBuffer(ushort _ulAnnoLen, DataBuffer _buf)
		{	
            m_usTextType = _buf.ReadByte();
			m_usLanguageCode = _buf.ReadByte();
			// For example, a length of 7 leaves 5 bytes of text.
			ushort cnt = (ushort)(_ulAnnoLen - 2);
            m_strText = _buf.ReadStringSafe(cnt, CBSpecEncodings.UTF8Exc);
			
			return true;
		}

		protected override void _Write(DataBuffer _buf)
		{
			// anno len already written
             _buf.WriteByte((byte)m_usTextType); // text Kind
             // Only the low byte of each ushort is written, so a type or language above 255 does
             // not survive a round trip.
             _buf.WriteByte((byte)m_usLanguageCode); // language
             _buf.WriteStringData(m_strText, Encoding.UTF8);
		}

		protected override int	CalcAnnoLen()
		{
            // text type and language code (1 byte each = 2 bytes); anno type and anno len are written in base.Write
            return Encoding.UTF8.GetByteCount(m_strText) + 2;
		}

        public override AnnoRec Clone()
        {
            TextAnno clone = (TextAnno)this._Clone<TextAnno>();
            // Text, language and type are set on the clone explicitly after _Clone.
            clone.Text = this.Text;
            clone.LangID = this.LangID;
            clone.TextType = this.TextType;
            return clone;
        }

        public override bool Equals(object _obj)
        {
            if (base.Equals(_obj) == false)
                return false;
            if ((_obj is TextAnno) == false)
                return false;
            TextAnno o = (TextAnno)_obj;
            if (this.m_usTextType != o.m_usTextType || this.m_usLanguageCode != o.m_usLanguageCode)
                return false;
            // The texts are compared by ordinal string equality.
            return this.m_strText.Equals(o.m_strText);
        }
	}
}

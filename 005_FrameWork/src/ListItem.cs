/*
 * Holds a lobby entry's type and title; its read and write do nothing here, so subclasses supply
 * any byte layout.
 */
namespace FrameWork
{
	/// <summary>
	/// An entry of a lobby list: its type and title.
	/// </summary>
	public class ListItem
	{
		public ListItem()
		{
		}

		public ListItem(string _strTitle, int _eType)
		{
			this.m_strTitle = _strTitle;
			// The int type is cast to short, so values outside the short range wrap.
			this.m_eType = (short)_eType;
		}

		public short eType
		{
			get
			{
				return this.m_eType;
			}
			set
			{
				this.m_eType = value;
			}
		}

		public string Title
		{
			get
			{
				return this.m_strTitle;
			}
			set
			{
				this.m_strTitle = value;
			}
		}

		public virtual bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			return true;
		}

		public virtual void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
		}

		public short m_eType;

		public string m_strTitle = "";
	}
}

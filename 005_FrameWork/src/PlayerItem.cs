/*
 * The user id exists only in the player data: the constructor, UID and SetUserId all write
 * m_aData.UID, and UID and GetUserIdStr read it. The status is a bit set, so SetStatusSeeks adds
 * the seeking bit and keeps the other bits, and Gone tests a single bit. WriteToDataBuffer writes
 * only the id, the status and the player data, so the flags, picture, connection quality and
 * location stay local.
 */
namespace FrameWork
{
	/// <summary>
	/// A player in the lobby: id, user id, status and flags, with the player data behind it.
	/// </summary>
	public class PlayerItem : ListItem
	{
		public PlayerItem()
		{
		}

		/// <summary>
		/// The name handed to the base list item also becomes the user id.
		/// </summary>
		public PlayerItem(string _strName, int _nRank) : base(_strName, _nRank)
		{
			this.m_aData.UID = _strName;
		}

		public int Id
		{
			get
			{
				return this.m_nId;
			}
			set
			{
				this.m_nId = value;
			}
		}

		public string UID
		{
			get
			{
				return this.m_aData.UID;
			}
			set
			{
				this.SetUserId(value);
			}
		}

		/// <summary>
		/// The user id is the player data's.
		/// </summary>
		public string GetUserIdStr()
		{
			return this.m_aData.UID;
		}

		public void SetUserId(string _strUserId)
		{
			this.m_aData.UID = _strUserId;
		}

		public void SetStatus(int _eStatus)
		{
			this.m_eStatus = _eStatus;
		}

		public bool Gone()
		{
			return (this.m_eStatus & (int)CPlayerStatus.Status.PS_GONE) != 0;
		}

		public void SetStatusSeeks()
		{
			this.m_eStatus |= (int)CPlayerStatus.Status.PS_SEEKING;
		}

		public virtual string Title
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Reads in the order that WriteToDataBuffer writes. The result reflects the player data's
		/// read only, since the two int reads report nothing.
		/// </summary>
		public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			this.m_nId = _pDataBuf.ReadInt();
			this.m_eStatus = _pDataBuf.ReadInt();
			return this.m_aData.ReadFromDataBuffer(_pDataBuf);
		}

		public override void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteInt(this.m_nId);
			_pDataBuf.WriteInt(this.m_eStatus);
			this.m_aData.WriteToDataBuffer(_pDataBuf);
		}

		public CBPlayerData m_aData = new CBPlayerData();

		public int m_nId;

		public int m_eStatus;

		public ConnectionQuality m_aConnQuality = new ConnectionQuality();

		public bool m_bCanReceivePayments;

		public bool m_bEngineAnywhere;

		public bool m_bOptimalClient;

		public bool m_bMobileClient;

		public bool m_bHasSerial;

		public bool m_bSuspected;

		public bool m_bPremium;

		public byte[] m_bPicture;

		public GeoCoordinates m_geoLocalPlayer;
	}
}

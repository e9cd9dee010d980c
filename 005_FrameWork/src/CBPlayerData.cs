/*
 * Holds a player's profile in public fields, most wrapped by properties of the same value. Reading
 * and writing are empty in this class, so the payload GetSocketsMessage builds holds only what a
 * subclass override of WriteToDataBuffer writes.
 */
namespace FrameWork
{
	/// <summary>
	/// A player's profile. Subclasses read and write the full profile; GetSocketsMessage sends
	/// it as a message of the given type.
	/// </summary>
	public class CBPlayerData : IDataBufferSerializable
	{
		public string m_sUserId = "";

		public string m_sPassword = "";

		public string m_sPasswordHint = "";

		public string m_sEmail = "";

		public string m_sURL = "";

		public string m_sFirstName = "";

		public string m_sLastName = "";

		public string m_sFreeText = "";

		public int m_eType;

		public int m_eStatus;

		public int m_nRating;

		public PlayerGender m_eGender;

		public CPlayerRank m_aRank = new CPlayerRank();

		public GeoCoordinates GeoCoords = new GeoCoordinates();

		public CBDate m_aBirthday = new CBDate();

		public CBGuid GUID = new CBGuid();

		public ConnectionQuality m_aConnQuality = new ConnectionQuality();

		public PlayerGender Gender
		{
			get
			{
				return this.m_eGender;
			}
			set
			{
				this.m_eGender = value;
			}
		}

		public string UID
		{
			get
			{
				return this.m_sUserId;
			}
			set
			{
				this.m_sUserId = value;
			}
		}

		public string UserName { get; set; } = "";

		public string PWD
		{
			get
			{
				return this.m_sPassword;
			}
			set
			{
				// The |= keeps the flag once set, until PWDChanged is cleared: "a" to "b" sets it,
				// and going back to "a" leaves it set; assigning the same value does not set it.
				// Writing m_sPassword directly skips this.
				this.PWDChanged |= this.m_sPassword != value;
				this.m_sPassword = value;
			}
		}

		public string PasswordHint
		{
			get
			{
				return this.m_sPasswordHint;
			}
			set
			{
				this.m_sPasswordHint = value;
			}
		}

		public string Email
		{
			get
			{
				return this.m_sEmail;
			}
			set
			{
				this.m_sEmail = value;
			}
		}

		public string FirstName
		{
			get
			{
				return this.m_sFirstName;
			}
			set
			{
				this.m_sFirstName = value;
			}
		}

		public string LastName
		{
			get
			{
				return this.m_sLastName;
			}
			set
			{
				this.m_sLastName = value;
			}
		}

		public string FreeText
		{
			get
			{
				return this.m_sFreeText;
			}
			set
			{
				this.m_sFreeText = value;
			}
		}

		/// <summary>
		/// Set when PWD is given another value, so that the change is sent to the server.
		/// </summary>
		public bool PWDChanged { get; set; }

		public CPlayerRank Rank
		{
			get
			{
				return this.m_aRank;
			}
			// Assigns the reference, so later changes to the passed rank show in this player.
			set
			{
				this.m_aRank = value;
			}
		}

		/// <summary>
		/// Returns true without reading, so a base instance consumes no bytes of the buffer.
		/// </summary>
		public virtual bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			return true;
		}

		public virtual void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
		}

		public CSocketsMessage GetSocketsMessage(SocketsMessageType _eType)
		{
			// The payload of a fresh message starts empty, so the written profile is its whole
			// content.
			CSocketsMessage aMsg = new CSocketsMessage(_eType);
			this.WriteToDataBuffer(aMsg.GetPDataBuf());
			return aMsg;
		}
	}
}

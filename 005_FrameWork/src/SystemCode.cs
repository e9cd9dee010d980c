/*
 * Reads and writes a set of protocol records through a DataBuffer, each walking its fields in a
 * fixed order that must match the other side's layout. Container records such as
 * MediaServerUrlData and ClientDataChangeList read a leading count, then build one element per
 * entry by calling that element's own ReadFromDataBuffer. IntFlags supplies bit helpers to
 * ClientDataChange, whose flag word decides which optional fields are on the wire, and to
 * CPlayerStatus, which turns a status mask into readable text. That text goes through Messages and
 * Language, which load key/value pairs from ini files under a messages folder in the current
 * directory on first use and fall back to the key itself.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using System.IO;

namespace FrameWork
{
    /// <summary>
    /// Display and window metrics that are only written, never read back here.
    /// </summary>
    public class SystemData 
    {
        int m_nDefaultAppIconResId;

        int m_nWindowUnitsPerVSU;

        int m_nFlags;

        CBSize m_sizeScreenUnits = new CBSize();

        int m_nWindowUnitsPerScreenPoint;

        int m_nScreenPointsPerNLW;

        public SystemData()
            {
            }
        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// The order of calls is the wire layout: three ints, a size, then two ints. A reader must
        /// consume them in the same sequence.
        /// </summary>
        public void WriteToDataBuffer(DataBuffer rBuf)
            {
            rBuf.WriteInt(m_nDefaultAppIconResId);
            rBuf.WriteInt(m_nWindowUnitsPerVSU);
            rBuf.WriteInt(m_nFlags);
            rBuf.WriteSize(m_sizeScreenUnits);
            rBuf.WriteInt(m_nWindowUnitsPerScreenPoint);
            rBuf.WriteInt(m_nScreenPointsPerNLW);
            }
    }

    public class MediaServerUrl
        {
        /// <summary>
        /// Declared as CBPubPointData, so the override's shorter layout is used instead of the base
        /// PubPointData layout.
        /// </summary>
        public  CBPubPointData m_aPubPointData = new CBPubPointData();

        public MediaServerUrl()
            {
            }

        /// <summary>
        /// Returns true in every case, whatever the inner read produced.
        /// </summary>
        public bool ReadFromDataBuffer(DataBuffer rBuf)
            {
            m_aPubPointData.ReadFromDataBuffer(rBuf);

            return (true);
            }
        }

    public class MediaServerUrlData
    {
        List<MediaServerUrl> m_vecMediaServerUrl = new List<MediaServerUrl>();

        public MediaServerUrlData()
            {
            }

        public bool ReadFromDataBuffer(DataBuffer rBuf)
            {
            // Clearing first makes a repeated read replace the list rather than append to it.
            m_vecMediaServerUrl.Clear();
            // The leading int is the element count. Zero or a negative count leaves the list
            // empty, because the loop body never runs.
            int nSize = rBuf.ReadInt();

            for (int n = 0; n < nSize; ++n)
                {
                // A fresh instance per entry keeps the elements from sharing any read state.
                MediaServerUrl aElem = new MediaServerUrl();

                aElem.ReadFromDataBuffer(rBuf);
                m_vecMediaServerUrl.Add(aElem);
                }

            return (true);
            }
        }
    }
namespace FrameWork
{
    /// <summary>
    /// A shorter variant of the publishing-point record. It reads no reserved string, title or
    /// description. Author comes before the time unit, and the string limits are 200, 100 and 100
    /// instead of the base's 1024 and 80.
    /// </summary>
    public class CBPubPointData : PubPointData
    {
        override public bool ReadFromDataBuffer(DataBuffer rBuf)
        {
            bool bLoaded;

            bLoaded = rBuf.ReadString(ref m_strServer, 200);

            bLoaded = rBuf.ReadString(ref m_strPubPoint, 100);
            m_nDurationMinutes = rBuf.ReadInt();
            // Flags and bandwidth caps are shorts on the wire and the other numbers are ints.
            // Swapping a width would shift every field that follows.
            m_nFlags = rBuf.ReadShort();
            m_nLanguage = rBuf.ReadInt();
            m_nKibitzCosts = rBuf.ReadInt();
            m_nBandwidthCaps = rBuf.ReadShort();
            m_nMinimumRank = rBuf.ReadInt();
            m_nMaxPlayers = rBuf.ReadInt();
            m_nReserved = rBuf.ReadInt();

            bLoaded = rBuf.ReadString(ref m_strAuthor, 100);

            m_nTimeUnit = rBuf.ReadInt();

            // Returns true whatever the string reads reported.
            return (true);
        }
    }
    /// <summary>
    /// Publishing-point record. The public string and duration fields are readable by callers; the
    /// rest are visible only to subclasses.
    /// </summary>
    public class PubPointData
    {
        public string m_strServer;
        public string m_strPubPoint;
        public int m_nDurationMinutes;
        public string m_strTitle;
        public string m_strAuthor;
        protected short m_nFlags;
        protected int m_nLanguage;
        protected int m_nKibitzCosts;
        protected short m_nBandwidthCaps;
        protected int m_nMinimumRank;
        protected int m_nMaxPlayers;
        protected int m_nReserved;
        protected string m_strReserved;
        protected string m_strDescription;
        protected int m_nTimeUnit;

        /// <summary>
        /// Base layout: server and pub point strings, then duration, flags (short), language,
        /// kibitz costs, bandwidth caps (short), minimum rank, max players and a reserved int.
        /// After these come a reserved string, the time unit, title, description and author.
        /// </summary>
        public virtual bool ReadFromDataBuffer(DataBuffer rBuf)
        {
            bool bLoaded = rBuf.ReadString(ref m_strServer, 1024);

            bLoaded = rBuf.ReadString(ref m_strPubPoint, 1024);
            m_nDurationMinutes = rBuf.ReadInt();
            m_nFlags = rBuf.ReadShort();
            m_nLanguage = rBuf.ReadInt();
            m_nKibitzCosts = rBuf.ReadInt();
            m_nBandwidthCaps = rBuf.ReadShort();
            m_nMinimumRank = rBuf.ReadInt();
            m_nMaxPlayers = rBuf.ReadInt();
            m_nReserved = rBuf.ReadInt();

            // The reserved string sits between the reserved int and the time unit. Dropping this
            // read would misplace the time unit and every string after it.
            bLoaded = rBuf.ReadString(ref m_strReserved, 1024);

            m_nTimeUnit = rBuf.ReadInt();
            bLoaded = rBuf.ReadString(ref m_strTitle, 1024);

            bLoaded = rBuf.ReadString(ref m_strDescription, 1024);

            // Author gets a limit argument of 80, smaller than the 1024 used for the other
            // strings.
            bLoaded = rBuf.ReadString(ref m_strAuthor, 80);

            return (true);
            }
        }
    }
namespace FrameWork
{
    /// <summary>
    /// Two coordinates and a country code. They are held as double but travel as float, so a write
    /// then read keeps only float precision.
    /// </summary>
    public class GeoCoordinates
    {
        double m_d1;
        double m_d2;
        CBNCode m_nCountry;

        public GeoCoordinates()
        {
        }

        public void WriteToDataBuffer(DataBuffer rBuf)
        {
            rBuf.WriteFloat((float)m_d1);
            rBuf.WriteFloat((float)m_d2);
            // The country enum is written as its underlying int value.
            rBuf.WriteInt((int)m_nCountry);
        }

        public bool ReadFromDataBuffer(DataBuffer rBuf)
        {
            m_d1 = rBuf.ReadFloat();
            m_d2 = rBuf.ReadFloat();
            m_nCountry = (CBNCode)rBuf.ReadInt();

            // Succeeds only when the code read lies in 0 through 454 inclusive. The fields are
            // assigned before this test, so a false return still leaves the out-of-range code
            // stored.
            return ((int)m_nCountry >= 0
              && (int)m_nCountry <= 454);
        }

        public CBNCode Country
        {
            get { return m_nCountry; }
            set { m_nCountry = value; }
        }
    }
}
namespace FrameWork
{

    /// <summary>
    /// Server statistics: socket counts, real and session-start timestamps, a version and a time
    /// series.
    /// </summary>
    public class StatisticsData
    {
        long m_lNSockets;

        long m_lNPingSockets;

        long m_lNLookupSockets;

        long m_lNGameSockets;

        CBDate m_cbdateRealDate = new CBDate(0);

        CBTime m_cbtimeRealTime = new CBTime(0);

        CBDate m_sessionStart_Date = new CBDate(0);

        CBTime m_sessionStart_Time = new CBTime(0);

        VersionCode m_aVersionCode = new VersionCode();

        CBTime m_cbtimeStatisticsPoint = new CBTime(0);

        /// <summary>
        /// Fifteen minutes per point gives GetNPoints 96 (1440.5 / 15 ≈ 96.03, truncated).
        /// </summary>
        TimeStatistics m_cTimeStats = new TimeStatistics(15);

        public StatisticsData()
            {
            }

        public bool ReadFromDataBuffer(DataBuffer rBuf)
            {
            // Each count arrives as an int and widens into a long field, so the wire limits it to
            // int range.
            m_lNSockets = rBuf.ReadInt();

            // Session start sits between the socket count and the ping count; the read order must
            // follow the wire exactly.
            m_sessionStart_Date = rBuf.ReadCBDate();

            m_sessionStart_Time = rBuf.ReadCBTime();

            m_lNPingSockets = rBuf.ReadInt();

            m_lNLookupSockets = rBuf.ReadInt();

            m_lNGameSockets = rBuf.ReadInt();

            m_cbdateRealDate = rBuf.ReadCBDate();

            m_cbtimeRealTime = rBuf.ReadCBTime();

            // The version, statistics time and time series are read between BeginSizedRead and
            // EndSizedRead. New reads for this block belong between the two calls.
            rBuf.BeginSizedRead();
            {

                int nVersionAsCompressed = rBuf.ReadInt();
                // The int is cast to ulong, so a negative value sign-extends. For example, -1
                // becomes 0xFFFFFFFFFFFFFFFF before CreateFromCompressed sees it.
                m_aVersionCode.CreateFromCompressed((ulong)nVersionAsCompressed);
                m_cbtimeStatisticsPoint = rBuf.ReadCBTime();
                m_cTimeStats.ReadFromDataBuffer(rBuf);

            }
            rBuf.EndSizedRead();
            return (true);
            }
        }
}
namespace FrameWork
{

    /// <summary>
    /// An integer time series with one point per m_nMinutesPerPoint minutes across a day.
    /// </summary>
    public class TimeStatistics
    {
        int m_nMinutesPerPoint;

        List<int> m_vecPoints = new List<int>();

        public TimeStatistics(int nMinutesPerPoint)
            {
            m_nMinutesPerPoint = nMinutesPerPoint;
            Reset();
            }

        public void Reset()
            {

            }

        public bool ReadFromDataBuffer(DataBuffer rBuf)
            {
            int nSize = rBuf.ReadInt();
            // The buffer's minutes-per-point value replaces the constructor's value before
            // GetNPoints runs, so the loop bound follows the sender's setting.
            m_nMinutesPerPoint = rBuf.ReadInt();
            Reset();
            {
                // Reads at most GetNPoints values and appends them to m_vecPoints. With 15 minutes
                // per point the cap is 96, so a size of 100 reads 96 ints and leaves the other 4
                // in the buffer.
                for (int n = 0; n < Math.Min(nSize, GetNPoints()); n++)
                {
                    int nPoint = rBuf.ReadInt();
                    m_vecPoints.Add(nPoint);
                }
            }
            // One int after the points is read and discarded, followed by a sized block that
            // contains no reads.
            rBuf.ReadInt();
            rBuf.BeginSizedRead();
            rBuf.EndSizedRead();
            return (true);
            }

        int MinutesPerPoint()
            {
            return (m_nMinutesPerPoint);
            }

        public int GetNPoints()
            {
            // The count is 1440.5 divided by minutes per point, truncated. For 15 minutes that
            // gives 96; for 2000 it gives 0.72, which truncates to 0, and Max raises it to 1.
            return Math.Max(1, (int)(1440.5 / MinutesPerPoint()));
            }
        }
    }
namespace FrameWork
    {
    /// <summary>
    /// Bit helpers over one int that subclasses read and assign directly.
    /// </summary>
    public class IntFlags 
        {
        protected int m_nFlags;

        public IntFlags()
            {
            }

        public int GetFlags()
            {
            return (m_nFlags);
            }

        /// <summary>
        /// With bSet true, every bit of n is set; otherwise every bit of n is cleared. Passing a
        /// group mask such as PS_ACTIONTYPE clears the whole group in one call.
        /// </summary>
        protected void SETFLAG(int n, bool bSet)
            {
            if (bSet)
                m_nFlags = (m_nFlags | n);
            else
                m_nFlags = (m_nFlags & ~n);
            }

        protected bool ISFLAG(int n)
            {
            // True when any bit of n is set, not only when all of them are.
            return ((m_nFlags & n) != 0);
            }
        }
    }
namespace FrameWork
{
  public class shortFlags
  {
   protected short m_sFlags;
   public shortFlags()
   {}
   protected void SETFLAG(short n, bool bSet)
   {
    // ~n promotes the short to int, so the result is cast back to short before the AND.
    if (bSet) m_sFlags |= n;
    else m_sFlags &= ((short)~n);
   }
  }
}
namespace FrameWork
{
  public class byteFlags
  {
    protected byte m_bFlags;
    public byteFlags()
    {}
    protected  bool ISFLAG(short n)
   {
    // The short mask is tested against a byte field, so only its low eight bits can match.
    return ((m_bFlags & n) != 0);
   }
  }
}
namespace FrameWork
{

  /// <summary>
  /// A client change record whose flag word decides which optional fields follow a fixed header.
  /// The VALUE1, VALUE2, CHANGESTATUS and OTHER flags each control one field.
  /// </summary>
  public class ClientDataChange : IntFlags
	{
   int m_eStatus;
   string m_strOther;
   int m_nId;
   short m_nIdType;
   short m_nTable;
   int m_nVal1;
   int m_nVal2;

   public enum Value { ELO = 1 }

   public ClientDataChange()
    {
     }

   public ClientDataChange(int eStatus)
    {
     m_eStatus = eStatus;
     // Only CHANGESTATUS is set, so a write produces just the header plus the status; m_nId keeps
     // its default of 0.
     m_nFlags = (int)CLIENTTYPE.CHANGESTATUS;
     m_nTable = 0;
     m_nIdType = 0;
     m_nVal1 = 0;
     m_nVal2 = 0;
     }

   public ClientDataChange(CSocketsMessage rMsg)  
    {
     // Reads straight from the message's own data buffer.
     DataBuffer db = rMsg.GetPDataBuf(); 

     ReadFromDataBuffer(ref db);
     }


   /// <summary>
   /// Writes a header of flags (int), id type (short), table (short) and id (int). The optional
   /// fields follow in the order value1, value2, status, other, and ReadFromDataBuffer tests the
   /// same flags in the same order.
   /// </summary>
   void WriteToDataBuffer(
    ref  DataBuffer rBuff)
     {
     
     rBuff.WriteInt(m_nFlags);
     rBuff.WriteShort(m_nIdType);
     rBuff.WriteShort(m_nTable);
     rBuff.WriteInt(m_nId);

     if (ISFLAG((int)CLIENTTYPE.VALUE1))
      rBuff.WriteInt(m_nVal1);

     if (ISFLAG((int)CLIENTTYPE.VALUE2))
      rBuff.WriteInt(m_nVal2);

     if (ISFLAG((int)CLIENTTYPE.CHANGESTATUS))
      rBuff.WriteInt(m_eStatus);

     if (ISFLAG((int)CLIENTTYPE.OTHER))
      rBuff.WriteString(m_strOther);
     }

   public bool ReadFromDataBuffer(
    ref DataBuffer rDataBuf)
     {

     // Flags must be read first, because every optional read below depends on them.
     m_nFlags = rDataBuf.ReadInt();
     m_nIdType = rDataBuf.ReadShort();
     m_nTable = rDataBuf.ReadShort();
     m_nId = rDataBuf.ReadInt();

     if (ISFLAG((int)CLIENTTYPE.VALUE1))
      m_nVal1 = rDataBuf.ReadInt();

     if (ISFLAG((int)CLIENTTYPE.VALUE2))
      m_nVal2 = rDataBuf.ReadInt();

     if (ISFLAG((int)CLIENTTYPE.CHANGESTATUS))
      m_eStatus = rDataBuf.ReadInt();

     if (ISFLAG((int)CLIENTTYPE.OTHER))
      {
      // The other string is read with a limit argument of 65.
      rDataBuf.ReadString(ref m_strOther, 64 + 1);
      }

     return (true);
     }

   public CSocketsMessage GetSocketsMessage()
     {

     // Writing into the message's own buffer fills the message itself, so the returned Msg carries
     // the record.
     CSocketsMessage Msg = new CSocketsMessage(
      SocketsMessageType.CLIENTDATACHANGE);

     DataBuffer Db = Msg.GetPDataBuf();

     WriteToDataBuffer(ref Db);

     return (Msg);
     }

   /// <summary>
   /// For each status group the new status touches (action, player type, idle, games preference),
   /// clears that whole group in the caller's value, then ORs in the new status; groups it does not
   /// touch are kept. Example: current PS_WATCHER|PS_HUMAN with new PS_PLAYER clears the action
   /// group and gives PS_PLAYER|PS_HUMAN, so it returns true. Without a status change, the value is
   /// untouched and the result is false.
   /// </summary>
   public bool ApplyStatusChange(ref int rNStatus)
    {
    int nOldStatus = rNStatus;


    if (IsStatusChange())
      {
      if ((GetStatus() & (int)(
              CPlayerStatus.Status.PS_ACTIONTYPE)) > 0)
        rNStatus = rNStatus &
          ~((int)CPlayerStatus.Status.PS_ACTIONTYPE);

      if ((GetStatus() & (int)(
              CPlayerStatus.Status.PS_PLAYERTYPE)) > 0)
        rNStatus =
          rNStatus & ~((int)CPlayerStatus.Status.PS_PLAYERTYPE);

      if ((GetStatus() & (int)(
              CPlayerStatus.Status.PS_IDLETYPE)) > 0)
        rNStatus =
          rNStatus &
          ~((int)(CPlayerStatus.Status.PS_IDLETYPE));
      if ((GetStatus() & (int)(
           CPlayerStatus.Status.PS_NOGAMETYPE)) > 0)
        rNStatus =
          rNStatus & ~((int)CPlayerStatus.Status.PS_NOGAMETYPE);

      // Bits outside every group, such as PS_GONE or PS_DGT_BOARD, can be added here but are never
      // cleared by this method.
      rNStatus = rNStatus | GetStatus();
      }

    return (nOldStatus != rNStatus);
    }

   public int GetStatus()
    {
    return (m_eStatus);
    }

   public bool IsStatusChange()
    {
    return (ISFLAG((int)CLIENTTYPE.CHANGESTATUS));
    }

   public int GetNId()
    {
    return (m_nId);
    }

   public void SetNId(int nId)
    {
    m_nId = nId;
    }

   public int GetNVal1()
    {
    return (m_nVal1);
    }

   public bool IsValue1()
    {
    return (ISFLAG((int)CLIENTTYPE.VALUE1));
    }

   public int GetNVal2()
    {
    return (m_nVal2);
    }
   }
}
namespace FrameWork
{

    /// <summary>
    /// Holds the ClientDataChange records parsed from one message.
    /// </summary>
    public class ClientDataChangeList
    {
        List<ClientDataChange> m_vecClientDataChange  = new List<ClientDataChange>();

        public ClientDataChangeList(CSocketsMessage rMsg)
            {
            DataBuffer db = rMsg.GetPDataBuf();
            ReadFromDataBuffer(ref db);
            }

        private bool ReadFromDataBuffer(ref DataBuffer rDataBuf)
            {
            m_vecClientDataChange.Clear();

            // The count and all elements are read inside one sized block.
            rDataBuf.BeginSizedRead();

            int nListSize = rDataBuf.ReadInt();

            // A count above 4000 returns false before any element is read. The constructor ignores
            // the result, so the list stays empty.
            if (nListSize > 4000)
                return (false);
      
            for (int n = 0; n < nListSize; ++n)
                {
                ClientDataChange cdc = new ClientDataChange();

                // The loop stops at the first element that fails to read, keeping the elements
                // already added.
                if (!cdc.ReadFromDataBuffer(ref rDataBuf))
                    {
                    break;
                    }
                m_vecClientDataChange.Add(cdc);
                }
                       
            rDataBuf.EndSizedRead();

            return (true);
            }

    


        public int Count()
            {
            return (m_vecClientDataChange.Count);
            }

        public ClientDataChange GetItem(int n)
            {
            // List indexing throws ArgumentOutOfRangeException when n is outside 0 to Count() - 1.
            return (m_vecClientDataChange[n]);
            }
        }
}
namespace FrameWork
{


public class CPlayerStatus : IntFlags
{

   /// <summary>
   /// Single bits from 1 up to 1&lt;&lt;24, plus group masks. PS_GONE and PS_DGT_BOARD belong to no
   /// group. PS_PROMINENTTYPE is made only of bits that are also in PS_ACTIONTYPE.
   /// </summary>
   [Flags]
   public enum Status : int
   {
    PS_GONE                     =((int)1),
    PS_STANDING                 =((int)1<<1),
    PS_PLAYER                   =((int)1<<2),
    PS_WATCHER                  =((int)1<<3),
    PS_ANALYSER                 =((int)1<<4),
    PS_CHAIRMAN                 =((int)1<<5),
    PS_SEEKING                  =((int)1<<13),
    PS_TOURNDIRECTOR            =((int)1<<15),
    PS_SIMULMASTER              =((int)1<<16),
    PS_APPLYING                 =((int)1<<17),
    PS_UNAPPLYING               =((int)1<<18),
    PS_REGISTERED               =((int)1<<19),
    PS_SOLVER                   =((int)1<<24),
    PS_IDLE                     =((int)1<<6),
    PS_NOTIDLE                  =((int)1<<7),
    PS_DISCONNECTED             =((int)1<<20),
    PS_YESGAMES                 =((int)1<<8),
    PS_NOGAMES                  =((int)1<<9),
    PS_HUMAN                    =((int)1<<10),
    PS_ENGINE                   =((int)1<<11),
    PS_CENTAUR                  =((int)1<<12),
    PS_VIDEO                    =((int)1<<14),
    PS_ENCODING                 =((int)1<<22),
    PS_LISTENING                =((int)1<<23),
    PS_DGT_BOARD                =((int)1<<21),
    /// <summary>
    /// The action group. The Set* methods and ApplyStatusChange clear it as a whole before setting
    /// one bit.
    /// </summary>
    PS_ACTIONTYPE               =(
       PS_STANDING |
       PS_PLAYER |
       PS_WATCHER |
       PS_ANALYSER |
       PS_CHAIRMAN |
       PS_SEEKING |
       PS_TOURNDIRECTOR |
       PS_SIMULMASTER |
       PS_APPLYING |
       PS_UNAPPLYING |
       PS_REGISTERED |
       PS_SOLVER),
    PS_PLAYERTYPE               =(PS_HUMAN|PS_ENGINE|PS_CENTAUR),
    PS_IDLETYPE                 =(PS_IDLE|PS_NOTIDLE|PS_DISCONNECTED|PS_VIDEO|
       PS_ENCODING|PS_LISTENING),
    PS_PROMINENTTYPE            =(PS_CHAIRMAN|PS_TOURNDIRECTOR|PS_SIMULMASTER),
    PS_NOGAMETYPE               =(PS_YESGAMES|PS_NOGAMES)
   }


   public CPlayerStatus(int n)
    {
    m_nFlags = n;
    }

   /// <summary>
   /// Builds comma-joined text. A set PS_GONE bit yields only the gone message. Otherwise the
   /// action part comes from a switch on the action bits with SEEKING removed, so it matches only
   /// when exactly one of PLAYER, WATCHER, CHAIRMAN or SOLVER is set; PLAYER together with
   /// TOURNDIRECTOR gives an empty action part.
   /// </summary>
   public override string ToString() 
    {
    string strMessage;

    int nFlags = m_nFlags;

    if (( nFlags & ((int)Status.PS_GONE))!=0)
     {
       strMessage = Messages.TildLessMess("PLAYER IS GONE");
     }
    else
     {
     switch (nFlags& (int) Status.PS_ACTIONTYPE & ~ ((int) Status.PS_SEEKING))
       { 
      case((int)Status.PS_PLAYER):
        strMessage = Messages.TildLessMess(
            "PLAYER");
        break;
      case((int)Status.PS_WATCHER):
       strMessage = Messages.TildLessMess(
            "PLAYER IS WATCHING"); 
       break;
      case((int)Status.PS_CHAIRMAN):
       strMessage = Messages.TildLessMess(
            "PLAYER IS THE CHAIRMAN");
       break;
      case((int)Status.PS_SOLVER):
       strMessage = Messages.TildLessMess(
            "PLAYER IS SOLVING");
       break;
      default:
       strMessage = "";
       break;
       }

      // Seeking is appended after the action part, with a comma only if text already exists.
      if ((nFlags & ((int)Status.PS_SEEKING))!=0)
       {
       if (strMessage.Length!=0)
         strMessage += ", ";
       strMessage += Messages.TildLessMess(
          "PLAYER IS SEEKING A GAME");
       }

      if ((nFlags & ((int)Status.PS_GONE))==0)
       {
        if ((nFlags & ((int)Status.PS_IDLE))!=0)
         {
         if (strMessage.Length > 0)
          strMessage += ", ";
         strMessage += Messages.TildLessMess(
           "PLAYER IS IDLE");
         }
        if ((nFlags & ((int)Status.PS_VIDEO))!=0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.TildLessMess(
            "");
         }
        if ((nFlags & ((int)Status.PS_NOGAMES))!=0
            && (nFlags & ((int)Status.PS_PLAYER))==0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.TildLessMess(
            "");
         }
        if ((nFlags & ((int)Status.PS_CENTAUR))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.TildLessMess(
         "PLAYER IS USING A CENTAUR BOARD");
         }
        if ((nFlags & ((int)Status.PS_ENGINE))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.TildLessMess(
            "");
         }
        if ((nFlags & ((int)Status.PS_DGT_BOARD))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.TildLessMess(
      "PLAYER IS USING A DGT BOARD");
         }
        if ((nFlags & ((int)Status.PS_TOURNDIRECTOR))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.Mess(
            "PLAYER IS A TOURNAMENT DIRECTOR");
         }
        if ((nFlags & ((int)Status.PS_SIMULMASTER))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.Mess(
            "PLAYER IS REVIEWING A SIMUL");
         }
        if ((nFlags & ((int)Status.PS_APPLYING))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.Mess(
         "PLAYER IS APPLYING TO REVIEW A SIMUL");
         }
        if ((nFlags & ((int)Status.PS_UNAPPLYING))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.Mess(
         "PLAYER IS UNAPPLYING TO A SIMUL");

         }
        if ((nFlags & ((int)Status.PS_REGISTERED))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += Messages.Mess(
         "PLAYER REGISTERED FOR TOURNAMENT");
         }
        if ((nFlags & ((int)Status.PS_ENCODING))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         // Encoding and listening add literal words that are not looked up in the message table.
         strMessage += "encoding";
         }
        if ((nFlags & ((int)Status.PS_LISTENING))>0)
         {
         if (strMessage.Length>0)
          strMessage += ", ";
         strMessage += "listening";
         }
        // Disconnected is joined with a space rather than a comma, and without a length check.
        // When nothing came before, the result begins with a space.
        if ((nFlags & ((int)Status.PS_DISCONNECTED))>0)
         strMessage = strMessage + " " +
          Messages.TildLessMess("PLAYER IS DISCONNECTED");
       }
      }
     
    return (strMessage);
    }

   public Status GetCode()
    {
    return (Status)(m_nFlags);
    }

   public void SetCode(int n)
    {
    m_nFlags = n;
    }

   /// <summary>
   /// Clears every action bit before setting standing. At most one action bit is left, and with b
   /// false the whole group ends up cleared.
   /// </summary>
   public void SetIsStanding(bool b)
    {
    SETFLAG((int)(
      Status.PS_ACTIONTYPE),false); //clear related flags
    SETFLAG((int)Status.PS_STANDING,b);
    }

public void SetIsPlaying(bool b)
    { 
    SETFLAG((int)(
      Status.PS_ACTIONTYPE),false); //clear related flags
    SETFLAG((int)Status.PS_PLAYER,b);
    }

   public bool IsPlaying()
    {
    return (ISFLAG((int)Status.PS_PLAYER));
    }  

    /// <summary>
    /// Same group-clearing order as SetIsStanding, so watching replaces any earlier action.
    /// </summary>
    public void SetIsWatching(bool b)
    {
    SETFLAG((int)(Status.PS_ACTIONTYPE),false); //clear related flags
    SETFLAG((int)Status.PS_WATCHER,b);
    }

   public bool IsSeeking()
    {
    return (ISFLAG((int)Status.PS_SEEKING));
    }

   public void SetIsRegistered(bool b)
    {
    SETFLAG((int)(Status.PS_ACTIONTYPE),false); //clear related flags
    SETFLAG((int)Status.PS_REGISTERED,b);
    }
   }


}
namespace FrameWork
{
    /// <summary>
    /// Static message table filled from ini files, shared by every caller in the process.
    /// </summary>
    public class Language
    {
        public static Dictionary<string, string> aDictE = new Dictionary<string, string>();
        public static string strDir = "messages";

        /// <summary>
        /// Only lines containing a double quote count. The key is every character from the start up
        /// to the first comma or tab, uppercased; the value is the text between the first quote and
        /// the next one. Example: MSG_A,"Hello" gives key MSG_A and value Hello. A line with no
        /// closing quote adds nothing, and a repeated key overwrites the earlier value.
        /// </summary>
        private static void Parse(string strLine)
        {
            int n = strLine.IndexOf('"');

            if (n > -1)
            {
                System.Text.StringBuilder strbKey = new System.Text.StringBuilder();
                System.Text.StringBuilder strbValue = new System.Text.StringBuilder();
                List<byte> vBytes = new List<byte>();


                for (int i = 0; i < strLine.Length; ++i)
                {
                    if (strLine[i] == ',')
                        break;
                    if (strLine[i] == '\t')
                        break;
                    strbKey.Append((""+strLine[i]).ToUpper());
                }

                for (int i = n + 1; i < strLine.Length; ++i)
                {
                    if (strLine[i] == '"')
                    {
                        aDictE[strbKey.ToString()] = strbValue.ToString();
                        break;
                    }
                    strbValue.Append((strLine[i]));
                    vBytes.Add((byte)strLine[i]);
                }
            }
        }
        public static void Init()
        {
            // Loads only while the table is empty. If neither file produced entries, every later
            // call tries the files again.
            if (aDictE.Count > 0)
                return;
            LoadStrings();
        }

        public static void LoadStrings()
            {
            // The common file is read first, so a key that also appears in the second file takes
            // the second file's value.
            ReadFile("messages_common.ini"); 
            ReadFile("messages_dgtnetwork.ini");
            }

    public static void ReadFile(string strFile)
        {

        string strCurDir = Environment.CurrentDirectory;
        // The path is the working directory followed by \messages\ and the file name. A file that
        // does not exist is skipped without error.
        string strRelPath = "\\" + strDir + "\\"+strFile;
        string strPath = strCurDir+strRelPath;
        if (File.Exists(strPath))
            {
                
            var aLines = File.ReadAllLines(strPath);
            foreach(string strl in aLines)
                {
                Parse(strl);
                }
            }
    }
    public static string TildLessMess(string strMsg)
        {
        Init();
        // Returns the stored value for an exact key match; otherwise the key itself comes back.
        if (aDictE.ContainsKey(strMsg))
            return (aDictE[strMsg]);
        return (strMsg);
        }
    }
}
namespace FrameWork
{
    public static class Messages
    {
        public static String TildLessMess(string strMsg)
        {
            // Uppercases the key so it matches the uppercased keys from Parse, then removes every
            // @ and % from the result, whether translated or not. A missing key such as Player
            // comes back as PLAYER.
            return (Language.TildLessMess(strMsg.ToUpper())
                .Replace("@", "")
                .Replace("%", ""));
        }
        public static string Mess(string strMsg)
        {
            // Null is returned as is. TildLessMess would throw on null because it calls ToUpper
            // first.
            if (strMsg == null)
                return (strMsg);
            return (TildLessMess(strMsg));
        }

    }

}
namespace FrameWork {
    public class FileIO {
        public FileIO() {
        }
    }
}
namespace FrameWork
{
    /// <summary>
    /// A subscription entry read from a DataBuffer.
    /// </summary>
    public class SubscriptionItem 
        {
        public enum SubscriptionType
            {
            SUBSCRIBETYPE_NONE = 0,
            SUBSCRIBETYPE_NORMAL_ACCOUNT = 1,
            SUBSCRIBETYPE_PREMIUM_ACCOUNT = 2
            };
        public string strId = "";
        public int nMonths;
        public SubscriptionType eType;
        public int nReserved;
        public string strReserved = "";

        public SubscriptionItem()
            {
            }
        public bool ReadFromDataBuffer(
            DataBuffer rBuf)
            {

            // Both strings are read with a limit argument of 256.
            bool loaded=rBuf.ReadString(ref strId, 255 + 1);

            nMonths = rBuf.ReadInt();
            // Casting to the enum does not check the value, so ints other than 0, 1 and 2 are
            // stored as unnamed enum values.
            eType = (SubscriptionType)rBuf.ReadInt();
            nReserved = rBuf.ReadInt();

            loaded = rBuf.ReadString(ref strReserved, 255 + 1);

            // Returns true in every case, regardless of what the string reads reported.
            return (true);
            }
        }



    }
namespace FrameWork
{
    public class LocalPlayerItem : PlayerItem
    {
        int m_nLoginModeValue;
        AuthenticationData m_aAuthenticationData;

        public LocalPlayerItem()
            {
            }

        /// <summary>
        /// Stores rAD, sets the user id, password, hint and login mode from it, and replaces the
        /// inherited GUID with one from CBGuid.SCreateFromHardware.
        /// </summary>
        public void SetAuthenticationData(AuthenticationData rAD)
            {
            m_aAuthenticationData = rAD;
            SetUserId(rAD.UID);
            m_aData.PWD = rAD.PWD;
            m_aData.PasswordHint = rAD.Hint;
            m_nLoginMode = rAD.m_nMode;
            m_aData.GUID = CBGuid.SCreateFromHardware();
            }

        /// <summary>
        /// A write-only property whose setter stores into m_nLoginModeValue.
        /// </summary>
        public int m_nLoginMode
            {
            set
                {
                m_nLoginModeValue = value;
                }
            }
        }
    }

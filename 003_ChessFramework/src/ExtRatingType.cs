/*
 * Holds one extended rating entry, loaded from a data buffer in fixed order: rating type, first
 * value, a one-byte code, then the origin string.
 */
using FrameWork;

namespace ChessFrameWork
{
  public 
  class    ExtRatingType
  {
    private short      m_sRatingType;
    private short      m_sRatingValue1;
    private CBNCode    m_cbnRatingCode;
    private string m_xsRatingOrigin;
    public  ExtRatingType() {
      m_sRatingValue1 = 0;
      m_sRatingType = 0;
      m_cbnRatingCode = CBNCode.CBN_NONE;
      m_xsRatingOrigin = "";
    }
    
    public  bool       ReadFromDataBuffer(DataBuffer rBuf) {
      m_sRatingType = rBuf.ReadShort();
      m_sRatingValue1 = rBuf.ReadShort();
      m_cbnRatingCode = (CBNCode)rBuf.ReadByte();
      // The origin is read with a length argument of 8. The method returns true in every case.
      rBuf.ReadString(ref m_xsRatingOrigin, 8);
            
      return true;
    }
  }; // ExtRatingType 

};

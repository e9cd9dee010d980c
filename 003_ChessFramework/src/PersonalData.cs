using FrameWork;
using ChessFrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// Personal player details as sent by the server. The image is optional and its size is
    /// bounded.
    /// </summary>
    public class PersonalData
    {
          protected byte[]          m_pImage;
          protected int             m_nImageLength;

          protected string          m_strRealName = "";
          protected string          m_strRealFirst = "";
          protected string          m_strRealLast = "";
          protected string          m_strStreet = "";
          protected string          m_strCity = "";
          protected string          m_strState = "";
          protected CBNation        m_nation = new CBNation();
          protected GeoCoordinates  m_geoCoordinates = new GeoCoordinates();

          protected CBDate          m_cDate = new CBDate();

          protected EvaluationResults m_aEvalResult = new EvaluationResults();

          protected CPlayerRank m_cRank = new CPlayerRank();

          public PersonalData()
          {
          }

          /// <summary>
          /// Returns false when a string is over its limit or the image cannot be read.
          /// </summary>
          public bool ReadFromDataBuffer(DataBuffer rBuf)
          {
              bool ret;
              ret = rBuf.ReadString(ref m_strRealName, 50);
              bool retBool = rBuf.ReadString(ref m_strRealFirst, 40); retBool &= rBuf.ReadString(ref m_strRealLast, 40);
              retBool &= rBuf.ReadString(ref m_strStreet, 400); retBool &= rBuf.ReadString(ref m_strCity, 300);
              retBool &= rBuf.ReadString(ref m_strState, 100);
              m_nation = new CBNation(rBuf.ReadInt());

              bool isOK = ret && retBool;
              m_nImageLength = rBuf.ReadInt();
              // Images of 0 bytes, negative length or 160 KB and above are not kept. The bytes of
              // a larger image are skipped, so the date and rating reads that follow start after
              // it; a negative length fails the read.
              if (m_nImageLength > 0 && m_nImageLength < 160 * 1024)
              {
                  m_pImage = new byte[m_nImageLength];
                  isOK &= rBuf.ReadData(m_pImage, (ulong)m_nImageLength);
              }
              else if (m_nImageLength != 0)
              {
                  isOK &= m_nImageLength > 0;
                  if (isOK)
                      rBuf.Skip(m_nImageLength);
              }
              // Date, evaluation results and rank are only read if the strings and the image were
              // read; otherwise they keep their earlier values.
              if (isOK)
              {
                  m_cDate = rBuf.ReadCBDate();

                  retBool = m_aEvalResult.ReadFromDataBuffer(rBuf);
                  // The rank arrives packed into a single int.
                  m_cRank.CreateFromCompressed(rBuf.ReadInt32());
              }
              return isOK;
          }



	}
};

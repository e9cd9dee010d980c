/*
 * Adds two annotation attribute masks to HeaderRec; both can be set here but not read.
 */
using FrameWork;

namespace ChessFrameWork
{
  public class GameHeader : HeaderRec
  {
    private ulong  mullAnnotationAttributes;    // Variation, comment, numeric annotation glyps..
    private ushort  mnBigAnnotationAttributes;  // Other attributes.
    public void SetAnnoAttr( ulong newAnnoAttr )       { mullAnnotationAttributes = newAnnoAttr; }
    /// <summary>
    /// Only the low 16 bits are kept, so 0x10005 is stored as 5.
    /// </summary>
    public void SetBigAnnoAttr( ulong newBigAnnoAttr ) { mnBigAnnotationAttributes = (ushort)newBigAnnoAttr; }
  }
}

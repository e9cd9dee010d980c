using System.Text;
using FrameWork;

namespace ChessFrameWork
{
    public class CBSource
    {
        byte flags;
        byte rfu;
        string textDate = "";
        string copyright = "";
        CBDate edited = new FrameWork.CBDate();
        CBDate published = new FrameWork.CBDate();
        public CBSource()
        {
        }

        /// <summary>
        /// The field order must stay the same as in WriteToDataBuffer: two terminated strings, two
        /// int dates, then two bytes. The method always returns true, and any exception from the
        /// buffer reaches the caller.
        /// </summary>
        public bool ReadFromDataBuffer(DataBuffer rBuf)
        {
            copyright = HeaderLibItem.ReadStringNZSafe(rBuf, CBSpecEncodings.UTF8Exc);
            textDate = HeaderLibItem.ReadStringNZSafe(rBuf, CBSpecEncodings.UTF8Exc);

            edited = new CBDate(rBuf.ReadInt());
            published = new CBDate(rBuf.ReadInt());

            flags = rBuf.ReadByte();
            rfu = rBuf.ReadByte();
            return true;
        }

        public void WriteToDataBuffer(DataBuffer rBuf)
        {
            // Strings are written with Encoding.UTF8 but read back with CBSpecEncodings.UTF8Exc.
            HeaderLibItem.WriteStringNZ(rBuf, copyright, Encoding.UTF8);
            HeaderLibItem.WriteStringNZ(rBuf, textDate, Encoding.UTF8);

            rBuf.WriteInt(edited.GetDate());
            rBuf.WriteInt(published.GetDate());

            rBuf.WriteBYTE(flags);
            rBuf.WriteBYTE(rfu);
        }
    }
}

namespace ChessFrameWork
{
    /// <summary>
    /// Collection metadata stored in the first block of the file.
    /// </summary>
    public class SevHeader
    {
        DBType type;
        string title;
        int titleId;
        int next;
        int count;
        FrameWork.CBDate mostRecentGame = new FrameWork.CBDate();

        public SevHeader() {}

        /// <summary>
        /// Any read failure, or a title over its limit, reports false; fields read before the
        /// failure keep their new values, the rest keep their old ones.
        /// </summary>
        public bool ReadFromDataBuffer(FrameWork.DataBuffer rBuf)
        {
            try
            {
                type = (DBType)rBuf.ReadInt();
                bool ok = rBuf.ReadString(ref title, 200);
                if (!ok)
                    return false;
                titleId = rBuf.ReadInt();
                // This flag and the index read below are consumed only to keep the read position
                // aligned for the next fields.
                rBuf.ReadBool();
                mostRecentGame = rBuf.ReadCBDate();
                var readIndex = rBuf.ReadInt();
                next = rBuf.ReadInt();
                count = rBuf.ReadInt();
            }
            catch
            {
                return false;
            }
            return true;
        }
        public int Count()
        {
            return count;
        }
    }
}

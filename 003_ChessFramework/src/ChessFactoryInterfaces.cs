namespace ChessFrameWork
{
    /// <summary>
    /// Base of IAsyncChessBookFactory; no synchronous member is called.
    /// </summary>
    public interface IChessBookFactory
    {
    }

    /// <summary>
    /// Base of IChessEngineManager and IChessEngineMetaPackage; none of its members is called.
    /// </summary>
    public interface IAsyncChessEngineFactoryExt
    {
    }
}

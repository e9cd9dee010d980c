/*
 * Contract for reading an object from a DataBuffer, reporting success, and writing it back.
 */
namespace FrameWork
{
	public interface IDataBufferSerializable
	{
		bool ReadFromDataBuffer(DataBuffer _pDataBuf);

		void WriteToDataBuffer(DataBuffer _pDataBuf);
	}
}

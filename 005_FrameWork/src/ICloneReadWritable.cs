/*
 * Contract for reading an object from a DataBuffer, reporting success, and writing it back.
 */
namespace FrameWork
{
	public interface ICloneReadWritable
	{
		bool CReadFromDataBuffer(DataBuffer _bf);

		void CWriteToDataBuffer(DataBuffer _bf);
	}
}

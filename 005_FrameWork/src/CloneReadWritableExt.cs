namespace FrameWork
{
	/// <summary>
	/// Deep copy of an ICloneReadWritable through its clone write and read.
	/// </summary>
	public static class CloneReadWritableExt
	{
		public static T DeepClone<T>(this T _src) where T : ICloneReadWritable, new()
		{
			DataBuffer aBuf = new DataBuffer();
			_src.CWriteToDataBuffer(aBuf);
			aBuf.Rewind();
			T aClone = new T();
			aClone.CReadFromDataBuffer(aBuf);
			return aClone;
		}
	}
}

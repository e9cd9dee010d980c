namespace FrameWork
{
	/// <summary>
	/// What a user may still spend today: the applause points.
	/// </summary>
	public class DailyResources
	{
		public int ApplausePoints { get; set; }

		public int GetNApplausePoints()
		{
			return this.ApplausePoints;
		}

		public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			this.ApplausePoints = _pDataBuf.ReadInt();
			return true;
		}

		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteInt(this.ApplausePoints);
		}
	}
}

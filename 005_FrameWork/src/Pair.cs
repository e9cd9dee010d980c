namespace FrameWork
{
	/// <summary>
	/// Two values.
	/// </summary>
	public class Pair<T1, T2>
	{
		public Pair()
		{
		}

		public Pair(T1 _first, T2 _second)
		{
			this.First = _first;
			this.Second = _second;
		}

		public T1 First { get; set; }

		public T2 Second { get; set; }
	}
}

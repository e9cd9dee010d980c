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

		/// <summary>
		/// Two pairs are equal when their members are, as the formula compares its ranges.
		/// </summary>
		public override bool Equals(object _obj)
		{
			Pair<T1, T2> other = _obj as Pair<T1, T2>;
			return other != null && object.Equals(this.First, other.First) && object.Equals(this.Second, other.Second);
		}

		public override int GetHashCode()
		{
			return System.HashCode.Combine(this.First, this.Second);
		}
	}
}

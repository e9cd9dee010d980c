/*
 * Small value types for board drawing: Arrow links two square numbers with a colour, and BoardPart
 * marks a rectangle of squares by column, row, width and height.
 */
namespace ChessFrameWork.UIControllers
{
	public struct Arrow
	{
		private  int _from;
		private  int _to;
		private  System.Drawing.Color _color;

		public int From
		{
			get { return _from; }
			set { _from = value; }
		}

		public int To
		{
			get { return _to; }
			set { _to = value; }
		}

		public System.Drawing.Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

	}


	public struct BoardPart
	{
		private int _col;
		private int _row;
		private int _width;
		private int _height;


		public int C
		{
			get { return _col; }
			set { _col = value; }
		}
		public int R
		{
			get { return _row; }
			set { _row = value; }
		}
		public int W
		{
			get { return _width; }
			set { _width = value; }
		}
		public int H
		{
			get { return _height; }
			set { _height = value; }
		}

		/// <summary>
		/// WHOLE starts at column 0, row 0 and spans 8 by 8 squares, the full board.
		/// </summary>
		public static readonly BoardPart WHOLE = new BoardPart() { C=0, R=0, W=8, H=8 };
	}
}

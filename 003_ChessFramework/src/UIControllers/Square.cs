/*
 * Value type pairing a board field number with a drawing color.
 */
using System.Drawing;

namespace ChessFrameWork.UIControllers
{
    public struct Square
    {
        int field;
        System.Drawing.Color color;
        public int Field { get { return field; } set { field = value; } }
        public Color Color { get { return color; } set { color = value; } }
    };
}

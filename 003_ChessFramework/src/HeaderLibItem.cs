#if true

using System.Text;
using FrameWork;


namespace ChessFrameWork
{
#region HeaderLib des Byteorder-Extensions für Encoding.Default

public static 
class HeaderLibItem
{
  public  static
  void   WriteStringNZ(this DataBuffer _bf, string _rStr, Encoding _enc)
  {
    byte[] _rBuf = _enc.GetBytes(_rStr);
    int _cbWru = _rBuf.Length;
    for (int _i=_rStr.Length-1; _cbWru >= 255 && _i >= 0; _i--) {
      _cbWru = _enc.GetBytes(_rStr, 0, _i, _rBuf, 0);
    }
    
    _bf.WriteByte((byte)(_cbWru+1));
    _bf.WriteData(_rBuf, _cbWru);
    _bf.WriteByte((byte)0); //zb. delphi apod...
  }
  //---------------------------------------------------------------------------
  public  static
  string ReadStringNZ(this DataBuffer _bf, Encoding _enc)
  {
    int _size = _bf.ReadByte();
    if (_size == 0)
      return "";
    //else
    string _s; 
    _s = _bf.ReadString(_size-1, _enc);
    _bf.ReadByte();//terminator (jinak neval)
    return _s;
  }
  //---------------------------------------------------------------------------
  public  static
  string ReadStringNZSafe(this DataBuffer _bf, Encoding _enc)
  {
    int _curPos = _bf.GetLogicalPos();
      
    try  {
      return ReadStringNZ(_bf, _enc);
    }
    catch {      
      _bf.SetLogicalPos(_curPos);
      return ReadStringNZ(_bf);
    }
  }
  //---------------------------------------------------------------------------
  public  static
  string ReadStringNZ(this DataBuffer _bf)
  {
    return _bf.ReadStringNZ(Windows1252.Instance);
  }
}; 


#endregion
} // ChessFreamWork
#endif

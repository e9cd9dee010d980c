/*
 * Maps an annotation type code to a new, empty record of the matching annotation class, or to
 * null. Both text kinds share one class, which is told whether it is pre- or post-text.
 */
using FrameWork;

namespace ChessFrameWork {
  public static 
  class AnnoRecFactory {
    public static AnnoRec Get(AnnoType _type)
    {
      switch(_type) {
      case AnnoType.AT_TIME:     return new TimeAnno();
      case AnnoType.AT_POSTTEXT: return new TextAnno(AnnoType.AT_POSTTEXT);
      case AnnoType.AT_PRETEXT:  return new TextAnno(AnnoType.AT_PRETEXT);
        
      case AnnoType.AT_SYMBOL:        return new SymbolAnno();
        
      case AnnoType.AT_SQUARE_LIST:   return new SquareListAnno();
      case AnnoType.AT_ARROW_LIST:    return new ArrowListAnno();
        
      case AnnoType.AT_CLOCK:           return new ClockAnno();
      // Diagram annotations get no record. Like unknown types, they fall through to the null
      // return.
      case AnnoType.AT_DIAGRAM:         break;
        
      case AnnoType.AT_FRITZ_EVAL:      return new FritzEvalAnnoRec();
      case AnnoType.AT_TIME_CONTROL:    return new TControlAnno();
        
      default:                          break;
      }
      
      return null;
    }
    
  }
}

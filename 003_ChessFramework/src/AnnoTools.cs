/*
 * Removes annotations of the masked kinds from the moves of the descriptor's game.
 */
using FrameWork;

namespace    ChessFrameWork
{
public 
class AnnoTools
{
  private GameDescriptor m_gd = new GameDescriptor();

  public AnnoTools(GameDescriptor rGameDes) {
    m_gd = rGameDes;
  }

  public  
  void UnAnnotate(uint eMask) {
    m_gd.SetInit();
    // An all-ones mask is also passed on as a true second argument.
    m_gd.GetGame().GetMoves().UnAnnotate(eMask, eMask==0xffffffff); 
    
    return ;
  }
};
} // namespace ChessFreamWork {

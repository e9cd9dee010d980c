using FrameWork;

namespace    ChessFrameWork
{
public 
class AnnoTools
{
  private GameDescriptor m_game = new GameDescriptor();

  public AnnoTools(GameDescriptor rGameDes) {
    m_game = rGameDes;
  }

  public  
  void UnAnnotate(uint eMask) {
    m_game.SetInit();
    // An all-ones mask is passed as the second flag, marking removal of every annotation type.
    m_game.GetGame().GetMoves().UnAnnotate(eMask, eMask==0xffffffff); 
    
    return ;
  }
};
} // namespace ChessFreamWork {

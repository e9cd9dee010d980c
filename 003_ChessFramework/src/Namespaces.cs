// A namespace that the app imports and uses nothing of: it holds one empty placeholder.
namespace ChessFrameWork.Monitors { internal static class Placeholder { } }

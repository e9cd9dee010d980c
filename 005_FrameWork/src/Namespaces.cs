// Namespaces that the app imports and uses nothing of: each holds one empty placeholder.
namespace FrameWork.Client { internal static class Placeholder { } }
namespace FrameWork.Client.Api { internal static class Placeholder { } }
namespace FrameWork.Monitors { internal static class Placeholder { } }
namespace FrameWork.Chess { internal static class Placeholder { } }
namespace FrameWork.GameMessage { internal static class Placeholder { } }
namespace FrameWork.LobbyMessages { internal static class Placeholder { } }
namespace FrameWork.Local { internal static class Placeholder { } }

// Namespaces that the app imports and uses nothing of: each holds one empty placeholder.
namespace VellaZa.JSON { internal static class Placeholder { } }
namespace VellaZa.Properties { internal static class Placeholder { } }
namespace VellaZa.Console.Utils { internal static class Placeholder { } }
namespace VellaZa.AndroidSupport.Utils { internal static class Placeholder { } }
namespace MCommon { internal static class Placeholder { } }
namespace VellaZa.MonoDroid.UIR.Views { internal static class Placeholder { } }

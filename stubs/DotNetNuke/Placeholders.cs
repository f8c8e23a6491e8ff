// Plain stand-in for the DotNetNuke host (which cannot be had here), not the real product.
// Namespace placeholders: the module only names these namespaces in `using` lines.
namespace DotNetNuke.Common.Utilities { internal class Placeholder { } }
namespace DotNetNuke.Entities.Modules.Actions { internal class Placeholder { } }
namespace DotNetNuke.Security.Roles { internal class Placeholder { } }
namespace DotNetNuke.Security.Membership { internal class Placeholder { } }
namespace DotNetNuke.Instrumentation { internal class Placeholder { } }
namespace DotNetNuke.Services.FileSystem { internal class Placeholder { } }
namespace DotNetNuke.Framework.JavaScriptLibraries { internal class Placeholder { } }

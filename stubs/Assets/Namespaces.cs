// Stand-in for the namespaces of assets the game's scripts name in using directives but call nothing
// from (NavMeshPlus, MapMagic and Den.Tools, FORGE3D, NaughtyAttributes, Items). A namespace exists
// for another assembly only through a type in it, so each holds one internal placeholder.
namespace NavMeshPlus.Extensions { internal static class Placeholder { } }
namespace MapMagic { internal static class Placeholder { } }
namespace Den.Tools { internal static class Placeholder { } }
namespace FORGE3D { internal static class Placeholder { } }
namespace NaughtyAttributes { internal static class Placeholder { } }
namespace Items { internal static class Placeholder { } }

// Stand-in for namespaces that src only imports and uses nothing from: SRDebugger.Services and SRF (SRDebugger),
// mosaicLib, Pathfinding.Serialization.JsonFx (A* Pathfinding's JsonFx) and DeJson.
namespace SRDebugger.Services
{
    internal static class SRDebuggerServicesNamespace
    {
    }
}

namespace SRF
{
    internal static class SRFNamespace
    {
    }
}

namespace mosaicLib
{
    internal static class MosaicLibNamespace
    {
    }
}

namespace Pathfinding.Serialization.JsonFx
{
    internal static class JsonFxNamespace
    {
    }
}

namespace DeJson
{
    internal static class DeJsonNamespace
    {
    }
}

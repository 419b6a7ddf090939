// Stand-in for the namespace tk2dRuntime.TileMap (2D Toolkit): four src files import it and use nothing from it.
namespace tk2dRuntime.TileMap
{
    internal static class TileMapNamespace
    {
    }
}

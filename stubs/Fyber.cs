// Stand-in for the Fyber ad plugin (not the plugin itself): only the type that the game names.
namespace FyberPlugin.MiniJSON
{
    public static class Json
    {
    }
}

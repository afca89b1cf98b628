// Stand-in for the Adman audio-ad SDK (not the SDK itself): only the types that the game's interfaces name.
namespace Adman
{
    public class AdmanId
    {
    }

    public class UserId
    {
    }

    public class AdmanData
    {
    }
}

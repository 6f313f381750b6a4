// Stand-in for the GooglePlayGames plug-in: only its namespace, which GameCenter imports; the scripts call none of it.
namespace GooglePlayGames
{
    public static class PlayGamesNamespace
    {
    }
}

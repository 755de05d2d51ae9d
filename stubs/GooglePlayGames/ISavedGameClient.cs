// Stand-in for Google Play Games' saved games API (GooglePlayGames.BasicApi.SavedGame): the scripts only import the namespace, so it holds one empty type.
namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
    }
}

// Stands in for the Play Games plug-in (GooglePlayGames.BasicApi.Multiplayer), a sign-in and cloud
// service not rebuilt here: the namespace is imported but nothing in it is used.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    internal class Multiplayer { }
}

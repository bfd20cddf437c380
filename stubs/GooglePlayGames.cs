// Stand-in for the Google Play Games plug-in (not its code): a sign-in service that this build does not reach.
// Only the two types that PlayGamesClientFactory names, with no members, as nothing calls any.
namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
	}
}

namespace GooglePlayGames.Android
{
	using GooglePlayGames.BasicApi;

	public class AndroidClient : IPlayGamesClient
	{
	}
}

// Stand-in for the PlayFab service and its client API: accounts, display names, statistics and leaderboards, answered at once from one JSON file in the save folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab.ClientModels
{
    public class GetPlayerCombinedInfoRequestParams { public bool GetPlayerProfile; }
    public class GetPlayerCombinedInfoResultPayload { public PlayerProfileModel PlayerProfile; }
    public class PlayerProfileModel { public string DisplayName; }
    public class RegisterPlayFabUserRequest { public string Username, Email, Password; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class RegisterPlayFabUserResult { public string Username; }
    public class LoginWithEmailAddressRequest { public string Email, Password; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class LoginResult { public GetPlayerCombinedInfoResultPayload InfoResultPayload; }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { public string DisplayName; }
    public class StatisticUpdate { public string StatisticName; public int Value; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult { }
    public class GetLeaderboardRequest { public string StatisticName; public int StartPosition; public int? MaxResultsCount; }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class PlayerLeaderboardEntry { public int Position, StatValue; public string PlayFabId, DisplayName; }
}

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        public override string ToString() => "PlayFabError: " + ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        class Account
        {
            public string Id, Username, Email, PasswordHash, DisplayName;
            public Dictionary<string, int> Statistics = new();
        }

        static string signedIn;
        static readonly JsonSerializerOptions options = new() { IncludeFields = true };
        static string Store => Path.Combine(Application.persistentDataPath, "playfab-accounts.json");
        static List<Account> Load() => File.Exists(Store) ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(Store), options) : new();
        static void Save(List<Account> accounts) => File.WriteAllText(Store, JsonSerializer.Serialize(accounts, options));
        static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? "")));
        static PlayFabError Error(string message) => new() { ErrorMessage = message };

        // Changes the signed-in account and stores it; false, with the error sent, when nobody is signed in.
        static bool Change(Action<Account> change, Action<PlayFabError> errorCallback)
        {
            var accounts = Load();
            var account = accounts.FirstOrDefault(a => a.Id == signedIn);
            if (account == null)
            {
                errorCallback(Error("Not signed in"));
                return false;
            }
            change(account);
            Save(accounts);
            return true;
        }

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Any username, email and password are accepted as long as the name and address are
            // unused; PlayFab itself also rejects, for example, passwords shorter than six
            // characters.
            var accounts = Load();
            if (accounts.Any(a => a.Username == request.Username))
            {
                errorCallback(Error("That name is already taken"));
                return;
            }
            if (accounts.Any(a => a.Email == request.Email))
            {
                errorCallback(Error("That email address is already taken"));
                return;
            }
            var account = new Account { Id = Guid.NewGuid().ToString("N"), Username = request.Username, Email = request.Email, PasswordHash = Hash(request.Password) };
            accounts.Add(account);
            Save(accounts);
            signedIn = account.Id;
            resultCallback(new RegisterPlayFabUserResult { Username = account.Username });
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var account = Load().FirstOrDefault(a => a.Email == request.Email && a.PasswordHash == Hash(request.Password));
            if (account == null)
            {
                errorCallback(Error("Wrong email address or password"));
                return;
            }
            signedIn = account.Id;
            var profile = new PlayerProfileModel { DisplayName = account.DisplayName };
            resultCallback(new LoginResult { InfoResultPayload = request.InfoRequestParameters?.GetPlayerProfile == true ? new() { PlayerProfile = profile } : null });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Any display name is stored, even one another account already uses; PlayFab refuses a
            // display name already taken in the title.
            if (Change(a => a.DisplayName = request.DisplayName, errorCallback))
                resultCallback(new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (Change(a => request.Statistics.ForEach(s => a.Statistics[s.StatisticName] = s.Value), errorCallback))
                resultCallback(new UpdatePlayerStatisticsResult());
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var entries = Load().Where(a => a.Statistics.ContainsKey(request.StatisticName))
                .OrderByDescending(a => a.Statistics[request.StatisticName])
                .Select((a, i) => new PlayerLeaderboardEntry { Position = i, PlayFabId = a.Id, DisplayName = a.DisplayName, StatValue = a.Statistics[request.StatisticName] });
            resultCallback(new GetLeaderboardResult { Leaderboard = entries.Skip(request.StartPosition).Take(request.MaxResultsCount ?? 100).ToList() });
        }
    }
}

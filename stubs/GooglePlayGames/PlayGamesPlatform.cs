// Stand-in for the Play Games plugin (not the plugin): sign-in succeeds as a local player, and
// saved games are files under persistentDataPath/SavedGames/<name>.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesClientConfiguration configuration;

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        public ISavedGameClient SavedGame => configuration.saved_games ? new FileSavedGameClient() : null;

        public static void InitializeInstance(PlayGamesClientConfiguration config) => configuration = config;

        public static PlayGamesPlatform Activate() => Instance = new PlayGamesPlatform();

        /// <summary>
        /// Sign-in always succeeds at once in this stub, unlike the plugin, which signs in through
        /// Google Play Games and can report a failure.
        /// </summary>
        public void Authenticate(Action<bool> callback) => callback(true);
    }

    class FileSavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string path;
        }

        /// <summary>
        /// The data source and conflict strategy are ignored here: the plugin opens a save held in
        /// the cloud, while this stub only names a local file.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var folder = Path.Combine(UnityEngine.Application.persistentDataPath, "SavedGames");
            Directory.CreateDirectory(folder);
            callback(SavedGameRequestStatus.Success, new Metadata { path = Path.Combine(folder, filename) });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            var path = ((Metadata)metadata).path;
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            File.WriteAllBytes(((Metadata)metadata).path, updatedBinaryData);
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public struct PlayGamesClientConfiguration
    {
        internal bool saved_games;

        public class Builder
        {
            bool saved_games;
            public Builder EnableSavedGames() { saved_games = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { saved_games = saved_games };
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata { }

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

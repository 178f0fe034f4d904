/*
 * Signs the player in to Play Games and reads or writes one cloud save. ReadSaveData opens the
 * named save, keeps its metadata and reads its bytes. WriteSaveData commits to that kept metadata,
 * so a write needs an earlier successful read.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Play Games sign-in and the cloud save: the saved game last opened is the one written to.
/// </summary>
public static class GPGSManager
{
    private static ISavedGameMetadata saved_metadata;

    public static void Initialize(bool is_debug)
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = is_debug;
        PlayGamesPlatform.Activate();
    }

    public static void Auth(Action<bool> on_auth)
    {
        PlayGamesPlatform.Instance.Authenticate(on_auth);
    }

    public static void ReadSaveData(string file_name, Action<SavedGameRequestStatus, byte[]> on_read)
    {
        ISavedGameClient saved_client = PlayGamesPlatform.Instance.SavedGame;
        // When copies of the save conflict, the one with the longest playtime is chosen.
        saved_client.OpenWithAutomaticConflictResolution(file_name, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, metadata) =>
        {
            if (status == SavedGameRequestStatus.Success)
            {
                saved_metadata = metadata;
                saved_client.ReadBinaryData(metadata, on_read);
            }
            else
            {
                // On failure the callback gets the status together with an empty array.
                on_read(status, new byte[0]);
            }
        });
    }

    public static void WriteSaveData(byte[] save_data)
    {
        SavedGameMetadataUpdate metadata_update = new SavedGameMetadataUpdate.Builder().Build();
        // The result of the commit is ignored.
        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(saved_metadata, metadata_update, save_data, (status, metadata) => { });
    }
}

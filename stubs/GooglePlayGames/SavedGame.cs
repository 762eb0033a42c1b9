// Stands in for the Play Games plug-in (GooglePlayGames.BasicApi.SavedGame), a sign-in and cloud service
// not rebuilt here: each saved-game slot is a file in a folder under Application.persistentDataPath,
// with its description and played time in a small metadata file beside it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public static class SavedGame
    {
        public enum ConflictResolutionStrategy { UseLongestPlaytime }
    }

    public enum SavedGameRequestStatus { Success, AuthenticationError }

    public enum SelectUIStatus { SavedGameSelected, UserClosedUI, AuthenticationError }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
    }

    record SavedGameMetadata(string Filename, string Description) : ISavedGameMetadata;

    public class SavedGameMetadataUpdate
    {
        internal string description;
        internal TimeSpan playedTime;

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                update.playedTime = playedTime;
                return this;
            }

            public Builder WithUpdatedDescription(string description)
            {
                update.description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() { return update; }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, SavedGame.ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
    }

    class SavedGameClient : ISavedGameClient
    {
        readonly ILocalUser user;

        internal SavedGameClient(ILocalUser localUser) { user = localUser; }

        static string Folder { get { return Path.Combine(Application.persistentDataPath, "PlayGamesSaves"); } }

        static string Slot(string filename) { return Path.Combine(Folder, filename); }

        static ISavedGameMetadata Open(string filename)
        {
            string path = Slot(filename);
            Directory.CreateDirectory(Folder);
            if (!File.Exists(path)) File.WriteAllBytes(path, new byte[0]);
            return new SavedGameMetadata(filename, File.Exists(path + ".meta") ? File.ReadAllLines(path + ".meta")[0] : "");
        }

        /// <summary>
        /// The data source and conflict strategy are ignored here: one local file per slot leaves
        /// no conflict to resolve.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, SavedGame.ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (user.authenticated) callback(SavedGameRequestStatus.Success, Open(filename));
            else callback(SavedGameRequestStatus.AuthenticationError, null);
        }

        /// <summary>
        /// No picker is shown here, unlike Play Games: the title, count limit and delete option are
        /// ignored, and the first slot by ordinal filename counts as chosen, or an empty new slot
        /// when none exists and creation is allowed.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SelectUIStatus.AuthenticationError, null);
                return;
            }
            string first = Directory.Exists(Folder) ? Directory.GetFiles(Folder).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
            if (first != null) callback(SelectUIStatus.SavedGameSelected, Open(Path.GetFileName(first)));
            else if (showCreateSaveUI) callback(SelectUIStatus.SavedGameSelected, new SavedGameMetadata("", ""));
            else callback(SelectUIStatus.UserClosedUI, null);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (user.authenticated) completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(Slot(metadata.Filename)));
            else completedCallback(SavedGameRequestStatus.AuthenticationError, null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            string path = Slot(metadata.Filename);
            File.WriteAllBytes(path, updatedBinaryData);
            File.WriteAllLines(path + ".meta", new[] { updateForMetadata.description, updateForMetadata.playedTime.ToString() });
            callback(SavedGameRequestStatus.Success, new SavedGameMetadata(metadata.Filename, updateForMetadata.description));
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            if (!user.authenticated) return;
            File.Delete(Slot(metadata.Filename));
            File.Delete(Slot(metadata.Filename) + ".meta");
        }
    }
}

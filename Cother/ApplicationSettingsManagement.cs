using System;
using System.IO;
using System.Runtime.Serialization;
using ImprovedXnaGame;

namespace Cother
{
    /// <summary>
    /// Keeps the game's SavedSession in one file in the user's application data folder.
    /// </summary>
    public static class ApplicationSettingsManagement
    {
        static string FilePath
        {
            get
            {
                // Without Create the folder is "" while it does not exist yet.
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
                return Path.Combine(folder, "ImprovedXnaGame", "SavedSession.xml");
            }
        }

        /// <summary>
        /// Object references are kept, so an item or location that the session holds twice comes
        /// back as one object.
        /// </summary>
        static DataContractSerializer Serializer
        {
            get { return new DataContractSerializer(typeof(Session), new DataContractSerializerSettings { PreserveObjectReferences = true }); }
        }

        public static bool SaveSettings(ImprovedGame game)
        {
            try
            {
                string path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                    Serializer.WriteObject(stream, game.SavedSession);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the saved file into SavedSession; false when there is none or it cannot be read.
        /// </summary>
        public static bool LoadSettings(ImprovedGame game)
        {
            try
            {
                using (FileStream stream = File.OpenRead(FilePath))
                    game.SavedSession = (Session)Serializer.ReadObject(stream);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

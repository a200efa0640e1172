using System.Collections.Generic;
using LEDControl.Interfaces;

namespace LEDProfiles.Interfaces
{
    /// <summary>
    /// Names are keys that ignore letter case and also serve as file names, so each name is unique
    /// and is used with ".xml" appended.
    /// </summary>
    public interface IProfilesManager
    {
        /// <summary>
        /// Returns the names of the saved profiles in a list.
        /// </summary>
        /// <returns>List of strings representing the names of the saved profiles.</returns>
        List<string> GetProfilesList();

        /// <summary>
        /// Used in conjunction with the edit name button to update the name of the profile file.
        /// </summary>
        /// <param name="OldName"></param>
        /// <param name="NewName"></param>
        /// <returns></returns>
        bool UpdateProfileName(string OldName, string NewName);

        /// <summary>
        /// Saves the current settings to a profile with the specified name.
        /// </summary>
        /// <param name="name">The name of the profile.</param>
        void SaveNewProfile(string Name);

        /// <summary>
        /// Updates the current settings for all LEDs to the settings saved in the profile.
        /// </summary>
        /// <param name="Name"></param>
        void ApplyProfileSettings(string Name);

        /// <summary>
        /// Saves the profile with the specified name to the selected folder.
        /// </summary>
        /// <param name="Path">Folder path.</param>
        /// <param name="Name">Profile name.</param>
        /// <returns>True if successful. False if not.</returns>
        bool ExportProfile(string Path, string Name);

        /// <summary>
        /// Imports the profile located at the file path passed in and adds it to the list of profiles.
        /// </summary>
        /// <param name="Path">File path. Must be an XML file.</param>
        /// <returns>True if successful, false if not.</returns>
        bool ImportProfile(string Path);

        /// <summary>
        /// Deletes the file for the profile and removes it from the list.
        /// </summary>
        /// <param name="name">Profile name.</param>
        bool DeleteProfile(string Name);
    }

}

using Infrastructure.Libraries;
using Infrastructure.Models;
using Infrastructure.Style;
using LEDControl;
using LEDControl.Interfaces;
using LEDProfiles.Events;
using LEDProfiles.Interfaces;
using LEDProfiles.Models.XML;
using LEDProfiles.Views;
using Unity;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace LEDProfiles.Models
{
    // The events used include:
    // - RefreshProfilesEvent: tells Profiles Tab to update the list of profiles

    /// <summary>
    /// The manager owns the in-memory list of profiles and their files in the profiles folder;
    /// every method keeps the two in step, one file per profile named after the profile plus
    /// ".xml".
    /// </summary>
    public class ProfilesManager : IProfilesManager
    {
        private IEventAggregator _events;
        private ILoggerFacade _logger;
        private IUnityContainer _container;
        private ICurrentSettings _currentSettings;
        private List<LEDProfile> _savedProfiles;
        private string _folderName;

        #region ERROR_MESSAGES
        private const string ERROR_TITLE = "Error";
        private const string ERROR_MSG_DELETE = "Error deleting the profile.";
        private const string ERROR_MSG_SAVE = "Error: Could not save the profile.";
        private const string ERROR_MSG_APPLY = "Error: Could not apply selected profile.";
        private const string ERROR_MSG_PROFILE_EXISTS = "Error: A profile with that name already exists.";
        #endregion

        public ProfilesManager(IEventAggregator events, ILoggerFacade logger, IUnityContainer container)
        {
            _logger = logger;
            _events = events;
            _container = container;

            try
            {
                // A failed resolve is only logged, so the manager still loads and lists profiles;
                // saving and applying then go through the null-conditional on _currentSettings.
                _currentSettings = _container.Resolve<ICurrentSettings>();
            }
            catch(Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
            

            _folderName = System.IO.Path.Combine(AppPathData.GetAppFolder(), AppPathData.ProfilesFolderName);
            // Creates the folder if absent and does nothing if it exists, so the directory scan in
            // GetSavedProfiles cannot fail for a missing folder.
            Directory.CreateDirectory(_folderName);

            _savedProfiles = new List<LEDProfile>();
            GetSavedProfiles();
        }

        /// <summary>
        /// Returns the names of the saved profiles in a list.
        /// </summary>
        /// <returns>List of strings representing the names of the saved profiles.</returns>
        public List<string> GetProfilesList()
        {
            List<string> names = new List<string>();
            foreach (var p in _savedProfiles)
            {
                names.Add(p.Name);
            }
            return names;
        }

        /// <summary>
        /// Used in conjunction with the edit name button to update the name of the profile file.
        /// </summary>
        /// <param name="OldName"></param>
        /// <param name="NewName"></param>
        /// <returns></returns>
        public bool UpdateProfileName(string OldName, string NewName)
        {
            // Renaming to the same name succeeds at once; without this the duplicate check below
            // would find the profile itself and report a clash.
            if (NewName.Equals(OldName))
            {
                return true;
            }

            // Names are compared ignoring case, as the file system does with their files, so
            // "work" clashes with another profile "Work" but not with the profile being renamed.
            if (FindProfileIndex(NewName) != -1 && FindProfileIndex(NewName) != FindProfileIndex(OldName))
            {
                MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_PROFILE_EXISTS);
                messageBox.ShowDialog();
                return false;
            }

            int i = FindProfileIndex(OldName);
            if (i != -1)
            {
                // The in-memory name is changed before writing because the file name comes from
                // the profile's name; the catch below puts it back.
                _savedProfiles[i].Name = NewName;
                
                try
                {
                    XMLSerialization.Serialize<ProfileXML>(new ProfileXML(_savedProfiles[i]), this._folderName, _savedProfiles[i].Name + ".xml");
                }
                catch(Exception e)
                {
                    _savedProfiles[i].Name = OldName;
                    _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    return false;
                }
                

                // The old file is deleted only after the new one is confirmed on disk, so a failed
                // write never leaves the profile with no file at all. A change of letter case alone
                // may have written over the old file itself, which then stays.
                if (XMLSerialization.FileExists(this._folderName, NewName + ".xml"))
                {
                    if (!NewName.Equals(OldName, StringComparison.OrdinalIgnoreCase))
                        File.Delete(Path.Combine(this._folderName, OldName + ".xml"));
                }
                else
                {
                    // Serialize did not work so go back to using old name
                    _savedProfiles[i].Name = OldName;

                    MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_SAVE);
                    messageBox.ShowDialog();

                    return false;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves the current settings to a profile with the specified name data.
        /// </summary>
        /// <param name="name">The name of the profile.</param>
        public void SaveNewProfile(string Name)
        {
            // A duplicate name returns silently with no dialog and no refresh event, unlike the
            // rename path.
            foreach(var s in _savedProfiles)
            {
                if (s.Name.Equals(Name, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }

            // If _currentSettings is null the list constructor gets a null argument and throws, so
            // a failed resolve in the constructor surfaces here.
            List<Infrastructure.Interfaces.ISetting> settings = new List<Infrastructure.Interfaces.ISetting>(_currentSettings?.CurrentSettings);
            LEDProfile profile = new LEDProfile(Name, settings, true);

            try
            {
                XMLSerialization.Serialize<ProfileXML>(new ProfileXML(profile), _folderName, profile.Name + ".xml");
            }
            catch (Exception e)
            {
                MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_SAVE);
                messageBox.ShowDialog();

                _logger.Log(e.ToString(), Category.Exception, Priority.High);

                return;
            }

            if (!(XMLSerialization.FileExists(_folderName, profile.Name + ".xml")))
            {
                MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_SAVE);
                messageBox.ShowDialog();
                return;
            }

            // The profile joins the list only after its file is confirmed, so the list never names
            // a profile that has no file.
            _savedProfiles.Add(profile);

            _events.GetEvent<RefreshProfilesEvent>().Publish(); // Update Profiles Tab
        }

        /// <summary>
        /// Updates the current settings for all LEDs to the settings saved in the profile.
        /// </summary>
        /// <param name="ProfileName"></param>
        public void ApplyProfileSettings(string ProfileName)
        {
            if (FindProfileIndex(ProfileName) != -1)
            {
                // The settings are reread from the file rather than taken from the cached profile;
                // a file that can no longer be read falls through to the error below.
                LEDProfile profile = CreateProfileFromXML(Path.Combine(_folderName, ProfileName + ".xml"));
                if (profile != null)
                {
                    _currentSettings?.UpdateAllSettings(profile.LEDSettings);
                    return;
                }
            }

            // The dialog is shown only when a WPF application is running, so the method can run
            // without a UI and still log the miss.
            if (Application.Current != null)
            {
                MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_APPLY);
                messageBox.ShowDialog();
            }

            _logger.Log("Profile not found: " + ProfileName, Category.Debug, Priority.Medium);
        }

        /// <summary>
        /// Saves the profile with the specified name to the selected folder.
        /// </summary>
        /// <param name="Path">Folder path.</param>
        /// <param name="Name">Profile name.</param>
        /// <returns>True if successful. False if not.</returns>
        public bool ExportProfile(string Path, string Name)
        {
            foreach (var p in _savedProfiles)
            {
                if (p != null && p.Name == Name)
                {
                    try
                    {
                        // Path here is the parameter, a target folder, which hides System.IO.Path
                        // inside this method.
                        XMLSerialization.Serialize<ProfileXML>(new ProfileXML(p), Path, p.Name + ".xml");
                    }
                    catch (Exception e)
                    {
                        MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_SAVE);
                        messageBox.ShowDialog();

                        _logger.Log(e.ToString(), Category.Exception, Priority.High);

                        return false;
                    }

                    if (!(XMLSerialization.FileExists(Path, p.Name + ".xml")))
                    {
                        MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_SAVE);
                        messageBox.ShowDialog();
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// If a profile with the name passed in exists, then a new window is opened
        /// to allow the user to enter a new name. This functions returns the new name.
        /// </summary>
        /// <param name="ProfileName">Name of existing profile.</param>
        /// <returns>Null if there is no profile with the name passed in.</returns>
        private string UpdateProfileName(string ProfileName)
        {
            // This private overload differs from the public rename only by parameter count; it
            // asks the user for a new name and never touches files.
            EditProfileNameView editName = new EditProfileNameView("A profile with that name already exists.\nPlease enter a new name.", ProfileName);
            var res = editName.ShowDialog();

            // ShowDialog returns a nullable bool; only an explicit true counts as confirmation,
            // and an unchanged name is treated as a cancel.
            if (res.GetValueOrDefault() == true && res.HasValue)
            {
                if (!editName.ProfileName.Text.Equals(ProfileName))
                {
                    return editName.ProfileName.Text;
                }
                else
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Imports the profile located at the file path passed in and adds it to the list of profiles.
        /// </summary>
        /// <param name="Path">File path. Must be an XML file.</param>
        /// <returns>True if successful, false if not.</returns>
        public bool ImportProfile(string Path)
        {
            LEDProfile profile = CreateProfileFromXML(Path);

            if (profile != null)
            {
                // A clashing import is offered one rename; a second clash with the entered name
                // aborts the import rather than asking again.
                if (FindProfileIndex(profile.Name) != -1)
                {
                    string name = UpdateProfileName(profile.Name);

                    if (name == null)
                        return false;

                    // The entered name is checked again because the dialog does not test it
                    // against existing profiles.
                    if (FindProfileIndex(name) != -1)
                        return false;

                    profile.Name = name;
                }

                try
                {
                    XMLSerialization.Serialize<ProfileXML>(new ProfileXML(profile), _folderName, profile.Name + ".xml");
                }
                catch (Exception e)
                {
                    _logger.Log(e.ToString(), Category.Exception, Priority.High);
                    return false;
                }

                if (!(XMLSerialization.FileExists(_folderName, profile.Name + ".xml")))
                {
                    return false;
                }

                _savedProfiles.Add(profile);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the file for the profile and removes it from the list.
        /// </summary>
        /// <param name="name">Profile name.</param>
        public bool DeleteProfile(string Name)
        {
            // A name not in the list still passes through the existence check below, so deleting
            // an unknown name returns true when no such file exists.
            int index = FindProfileIndex(Name);

            if (index >= 0)
            {
                try
                {
                    File.Delete(Path.Combine(_folderName, Name + ".xml"));
                }
                catch
                {
                    MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_DELETE);
                    messageBox.ShowDialog();
                    return false;
                }
            }

            // Success is judged by the file being gone, and only then is the entry removed,
            // keeping list and folder in step.
            if (!(XMLSerialization.FileExists(_folderName, Name + ".xml")))
            {
                if (index >= 0)
                    _savedProfiles.RemoveAt(index);
                return true;
            }
            else
            {
                MessageBox_OK messageBox = new MessageBox_OK(ERROR_TITLE, ERROR_MSG_DELETE);
                messageBox.ShowDialog();
                return false;
            }
        }

        /// <summary>
        /// Deserializes all of the files in the profiles folder and populates the
        /// list of existing profiles.
        /// </summary>
        private void GetSavedProfiles()
        {
            // Every file in the folder is tried regardless of extension; files that fail to
            // deserialize are logged and skipped.
            var files = Directory.GetFiles(this._folderName);

            foreach (var f in files)
            {
                var profile = CreateProfileFromXML(f);

                if (profile != null)
                    _savedProfiles.Add(profile);
            }
        }

        /// <summary>
        /// Finds the index in the _savedProfile list for the profile with the name entered.
        /// If a profile is not found with the entered name, then -1 is returned.
        /// </summary>
        /// <param name="Name">Name of the profile.</param>
        /// <returns>Index or -1.</returns>
        private int FindProfileIndex(string Name)
        {
            // Returns the first match, so only one index is ever found even if the list held two
            // equal names. Case is ignored, since names that differ only in case share one file.
            return _savedProfiles.FindIndex(delegate (LEDProfile p)
            {
                if (p.Name.Equals(Name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Creates a LEDProfile object from the deserialized ProfileXML object.
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        private LEDProfile CreateProfileFromXML(string FilePath)
        {
            // Both failure stages return null instead of throwing, so callers treat null as an
            // unreadable profile.
            ProfileXML profileXML = null;
            try
            {
                profileXML = XMLSerialization.DeserializeFromXmlFile<ProfileXML>(FilePath);
            }
            catch(Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                return null;
            }


            if (profileXML == null)
            {
                return null;
            }

            LEDProfile profile = null;
            try
            {
                profile = profileXML.ProfileFromXML(_container, _logger);
            }
            catch(Exception e)
            {
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
                return null;
            }

            return profile;
        }
    }
}

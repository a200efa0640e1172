/*
 * Each command checks its input, asks the user where a dialog is needed, then calls the shared
 * IProfilesManager. The Profiles list is reloaded from the manager on construction, after rename,
 * delete and import, and whenever RefreshProfilesEvent is published, which is how a save shows up.
 * Commands that act on a profile do nothing while SelectedProfile is null.
 */
using System.Collections.Generic;
using Infrastructure.Libraries;
using Infrastructure.Style;
using LEDProfiles.Events;
using LEDProfiles.Interfaces;
using LEDProfiles.Views;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace LEDProfiles.ViewModels
{
    /// <summary>
    /// Profiles tab: lists the saved profiles and runs each IProfilesManager action on them.
    /// </summary>
    public class ProfilesViewModel : BindableBase
    {
        private IProfilesManager _manager;
        private List<string> _profiles;
        private string _selectedProfile;
        private string _newProfileName;

        /// <summary>
        /// Refresh assigns a whole new list through this setter; SetProperty raises PropertyChanged
        /// only when the new list is a different reference.
        /// </summary>
        public List<string> Profiles { get { return _profiles; } set { SetProperty(ref _profiles, value); } }
        public string SelectedProfile { get { return _selectedProfile; } set { SetProperty(ref _selectedProfile, value); } }
        public string NewProfileName { get { return _newProfileName; } set { SetProperty(ref _newProfileName, value); } }

        public DelegateCommand Save { get; }
        public DelegateCommand Apply { get; }
        public DelegateCommand Rename { get; }
        public DelegateCommand Export { get; }
        public DelegateCommand Delete { get; }
        public DelegateCommand Import { get; }

        public ProfilesViewModel(IProfilesManager manager, IEventAggregator events)
        {
            _manager = manager;

            Save = new DelegateCommand(OnSave);
            // Apply asks for no confirmation and ignores a null selection.
            Apply = new DelegateCommand(() => { if (SelectedProfile != null) _manager.ApplyProfileSettings(SelectedProfile); });
            Rename = new DelegateCommand(OnRename);
            Export = new DelegateCommand(OnExport);
            Delete = new DelegateCommand(OnDelete);
            Import = new DelegateCommand(OnImport);

            events.GetEvent<RefreshProfilesEvent>().Subscribe(Refresh);
            // Fills the list once now, before any publish of the event.
            Refresh();
        }

        private void Refresh()
        {
            Profiles = _manager.GetProfilesList();
        }

        /// <summary>
        /// A profile name is a file name: it must not be empty and must hold only valid file characters.
        /// </summary>
        private static bool ValidName(string name)
        {
            // For example "Gaming night 2" passes, "work/home" fails on the slash, and null or ""
            // fail before the character check runs.
            return !string.IsNullOrEmpty(name) && FilePathValidation.ValidFileChars(name);
        }

        private void OnSave()
        {
            // An invalid name is dropped with no message to the user.
            if (!ValidName(NewProfileName))
                return;

            // The manager publishes RefreshProfilesEvent once the profile is saved.
            _manager.SaveNewProfile(NewProfileName);
        }

        private void OnRename()
        {
            if (SelectedProfile == null)
                return;

            // The dialog starts with the current name; the manager is called only if the user
            // confirms and the new text is a valid name.
            EditProfileNameView dialog = new EditProfileNameView("Enter a new name for the profile.", SelectedProfile);
            // ShowDialog returns bool?, so == true treats cancelling or closing the dialog as no.
            if (dialog.ShowDialog() == true && ValidName(dialog.ProfileName.Text))
            {
                _manager.UpdateProfileName(SelectedProfile, dialog.ProfileName.Text);
                Refresh();
            }
        }

        private void OnExport()
        {
            if (SelectedProfile == null)
                return;

            // The WinForms folder picker is disposed once closed; the export runs only on OK, with
            // the chosen folder and the selected name.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    _manager.ExportProfile(dialog.SelectedPath, SelectedProfile);
            }
        }

        private void OnDelete()
        {
            if (SelectedProfile == null)
                return;

            // The profile is deleted only on the OK answer of a confirmation that names it.
            if (new MessageBox_OKCancel("Delete Profile", "Delete the profile \"" + SelectedProfile + "\"?").ShowDialog() == true)
            {
                _manager.DeleteProfile(SelectedProfile);
                Refresh();
            }
        }

        private void OnImport()
        {
            // Only .xml files are offered; the chosen file goes to the manager as picked and the
            // list is reloaded afterwards.
            OpenFileDialog dialog = new OpenFileDialog { Filter = "Profile (*.xml)|*.xml" };
            if (dialog.ShowDialog() == true)
            {
                _manager.ImportProfile(dialog.FileName);
                Refresh();
            }
        }
    }
}

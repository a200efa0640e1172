/*
 * Holds a named list of LED settings and a flag marking whether the profile is saved, raising
 * Prism change notifications so bound views update when a property is replaced.
 */
using Infrastructure.Interfaces;
using Prism.Mvvm;
using System.Collections.Generic;

namespace LEDProfiles.Models
{
    public class LEDProfile : BindableBase
    {
        private string _name;
        public string Name {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private List<ISetting> _ledSettings;
        public List<ISetting> LEDSettings {
            get { return _ledSettings; }
            // Notifies only when a different list is assigned; adding or removing items in the
            // current list raises nothing.
            set { SetProperty(ref _ledSettings, value); }
        }

        private bool _savedProfile;
        public bool SavedProfile {
            get { return _savedProfile; }
            set { SetProperty(ref _savedProfile, value); }
        }

        /// <summary>
        /// Writes the fields directly, so construction raises no change notifications.
        /// </summary>
        public LEDProfile(string name, List<ISetting> settings, bool savedProfile)
        {
            _name = name;
            _ledSettings = settings;
            _savedProfile = savedProfile;
        }

        /// <summary>
        /// Leaves Name and LEDSettings null and SavedProfile false.
        /// </summary>
        public LEDProfile()
        {
        }
    }
}

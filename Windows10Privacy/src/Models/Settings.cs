/*
 * Holds the preferences the app persists, built on BaseSettings with a storage path passed to the
 * constructor. The main window refills activatedFeatures and sets oneclikwasshown before calling
 * Save.
 */
using AbCommons.Models;
using System.Collections.Generic;
using System.Windows;
using static W10AntiSpyDll.W10AntiSpy;

namespace Windows10Privacy.Models
{
    public class Settings : BaseSettings
    {
        #region settings properties

        /// <summary>
        /// A public field rather than a property, refilled on close with the features whose status
        /// is OK or CRIPPLIED.
        /// </summary>
        public HashSet<Feature> activatedFeatures = new HashSet<Feature>();
        public bool checkForUpdatesOnStart { get; set; } = true; 
        public bool oneclikwasshown { get; set; }
        public Point lastWindowPos { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        private bool _BackgroundWatcher = true;
        public bool BackgroundWatcher
        {
            get
            {
                return _BackgroundWatcher;
            }
            set
            {
                _BackgroundWatcher = value;
            }
        }
        #endregion
        public Settings(string path) : base(path)
        {
        }
    }
}

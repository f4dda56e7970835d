/*
 * Holds one project's settings and customer details as bindable properties that report changes
 * through OnPropertyChanged. Most setters notify on every assignment. Floors, the two warning
 * flags, CurrentFloorId and CurrentOpenSidePanel notify only when the value actually changes.
 * ProjectType and ProjectTypeIndex are two views of one stored int. The default constructor fills
 * in timestamps, preferences, names, identity, warnings and topology. The copy constructor stamps
 * its own timestamps and Guid and then copies the descriptive fields through the property setters.
 */
using System;
using System.Globalization;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesSettings;
using JaldeMex.Omega.Services.KnxTopology;

namespace JaldeMex.Omega.Services.ProjectManagement
{
    public class Project : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The default constructor assigns this value to both ProjectName and LastSaveProjectName,
        /// so a new project starts with the two equal.
        /// </summary>
        public const string DefaultName = "newProject";

        private string projectName;
        /// <summary>
        /// Project name that is not modified without clicking save button.
        /// </summary>
        private string lastSaveProjectName;
        private double surface;
        /// <summary>
        /// A single int backs both ProjectType and ProjectTypeIndex, so writing through either one
        /// changes the other.
        /// </summary>
        private int projectType;
        private string customerName;
        private string customerTown;
        private string customerAddress;
        private bool createZoneFirstWarning;
        private bool createDeviceInZoneWarning;
        private EnumKnxTopologyType knxTopologyType;
        private PreferencesUser preferences;
        private ProjectStatusEnum projectStatus;
        private int floors;
        private int currentFloorId;
        private SidePanelEnum currentOpenSidePanel;
        private string projectLastSaveTimeStamp;
        private string projectLastSaveUnixTimeStamp;
        private int customerCountryIndex;

        public string ProjectName
        {
            get => projectName;
            set
            {
                projectName = value;
                OnPropertyChanged("ProjectName");
            }
        }

        public string LastSaveProjectName
        {
            get => lastSaveProjectName;
            set
            {
                lastSaveProjectName = value;
                OnPropertyChanged("LastSaveProjectName");
            }
        }

        public ProjectTypeEnum ProjectType
        {
            // The cast is unchecked, so an index with no matching enum member still comes back
            // through ProjectType as that number.
            get => (ProjectTypeEnum)projectType;
            set
            {
                projectType = (int)value;
                OnPropertyChanged("ProjectType");
                // Both names are raised so that bindings on either the enum or the index refresh.
                OnPropertyChanged("ProjectTypeIndex");
            }
        }

        public int ProjectTypeIndex
        {
            get => projectType;
            set
            {
                projectType = value;
                OnPropertyChanged("ProjectType");
                OnPropertyChanged("ProjectTypeIndex");
            }
        }
        
        /// <summary>
        /// This is set separately from CustomerCountryIndex, and no code here keeps the two in
        /// step. It raises no change notification.
        /// </summary>
        public CountryEnum CustomerCountry { get; set; }
        
        public int CustomerCountryIndex
        {
            get { return customerCountryIndex; }
            set
            {
                customerCountryIndex = value;
                OnPropertyChanged("CustomerCountryIndex");
            }
        }

        public string CustomerName
        {
            get => customerName;
            set
            {
                customerName = value;
                OnPropertyChanged("CustomerName");
            }
        }

        public string CustomerTown
        {
            get => customerTown;
            set
            {
                customerTown = value;
                OnPropertyChanged("CustomerTown");
            }
        }
        public string CustomerAddress
        {
            get => customerAddress;
            set
            {
                customerAddress = value;
                OnPropertyChanged("CustomerAddress");
            }
        }

        public double Surface
        {
            get => surface;
            set
            {
                surface = value;
                OnPropertyChanged("Surface");
            }
        }

        public int Floors
        {
            get => floors;
            set
            {
                // Assigning the current value raises nothing. A default-constructed project starts
                // at 0.
                if (floors != value)
                {
                    floors = value;
                    
                    OnPropertyChanged("Floors");
                }
            }
        }

        /// <summary>
        /// Each constructor assigns a fresh Guid. The property raises no notification.
        /// </summary>
        public Guid Guid { get; set; }

        public ProjectStatusEnum ProjectStatus
        {
            get => projectStatus;
            set
            {
                projectStatus = value;
                OnPropertyChanged("ProjectStatus");
            }
        }

        public EnumKnxTopologyType KnxTopologyType
        {
            get => knxTopologyType;
            set
            {
                knxTopologyType = value;
                OnPropertyChanged("KnxTopologyType");
            }
        }

        public string ProjectLastSaveTimeStamp
        {
            get => projectLastSaveTimeStamp;
            set
            {
                projectLastSaveTimeStamp = value;
                OnPropertyChanged("ProjectLastSaveTimeStamp");
            }
        }

        public string ProjectLastSaveUnixTimeStamp
        {
            get => projectLastSaveUnixTimeStamp;
            set
            {
                projectLastSaveUnixTimeStamp = value;
                OnPropertyChanged("ProjectLastSaveUnixTimeStamp");
            }
        }


        /// <summary>
        /// The default constructor does not set this, so it stays null until assigned or copied.
        /// </summary>
        public string ProjectApplicationVersion { get; set; }

        public PreferencesUser ProjectPreferences
        {
            get => preferences;
            set
            {
                preferences = value;
                OnPropertyChanged("ProjectPreferences");
            }
        }

        public bool CreateZoneFirstWarning
        {
            get => createZoneFirstWarning;
            set
            {
                // The default constructor sets this to true, and that assignment raises the event
                // because the field starts as false.
                if (createZoneFirstWarning != value)
                {
                    createZoneFirstWarning = value;
                    OnPropertyChanged("CreateZoneFirstWarning");
                }
            }
        }
        
        public bool CreateDeviceInZoneWarning
        {
            get => createDeviceInZoneWarning;
            set
            {
                if (createDeviceInZoneWarning != value)
                {
                    createDeviceInZoneWarning = value;
                    OnPropertyChanged("CreateDeviceInZoneWarning");
                }
            }
        }
        
        public int CurrentFloorId
        {
            get => currentFloorId;
            set
            {
                if (currentFloorId != value)
                {
                    currentFloorId = value;
                    OnPropertyChanged("CurrentFloorId");
                }
            }
        }
        public SidePanelEnum CurrentOpenSidePanel
        {
            get => currentOpenSidePanel;
            set
            {
                if (currentOpenSidePanel != value)
                {
                    currentOpenSidePanel = value;
                    OnPropertyChanged("CurrentOpenSidePanel");
                }
            }
        }

        /// <summary>
        /// Project Parameter default constructor.
        /// </summary>
        public Project()
        {
            // The "g" format gives local short date and short time in the current culture, so the
            // text varies by machine settings.
            ProjectLastSaveTimeStamp = DateTime.Now.ToString("g");
            // This is the number of seconds since 1970-01-01 taken from UtcNow, fraction included.
            // InvariantCulture keeps '.' as the separator, so 1.5 s after the epoch gives "1.5".
            ProjectLastSaveUnixTimeStamp = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString(CultureInfo.InvariantCulture);
            // Preferences are built from the global Preferences.Instance.Infos as they stand when
            // the project is created.
            ProjectPreferences = new PreferencesUser(Preferences.Instance.Infos);
            ProjectName = DefaultName;
            LastSaveProjectName = DefaultName;
            Guid = Guid.NewGuid();
            CreateZoneFirstWarning = true;
            CreateDeviceInZoneWarning = true;
            // Fields not set here keep their type defaults, for example Floors = 0 and
            // CurrentFloorId = 0.
            KnxTopologyType = EnumKnxTopologyType.TpBackbone;
        }

        /// <summary>
        /// Project parameters copy constructor.
        /// </summary>
        /// <param name="project">The project to recopy.</param>
        public Project(Project project)
        {
            // The timestamps and Guid are produced fresh rather than taken from the source, so the
            // copy is a distinct project with its own identity.
            ProjectLastSaveTimeStamp = DateTime.Now.ToString("g");
            ProjectLastSaveUnixTimeStamp = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString(CultureInfo.InvariantCulture);
            Guid = Guid.NewGuid();
            // This runs after the Guid is set and does not touch the Guid or the timestamps, so
            // those stay the new object's own.
            CopyProjectInformation(project);
        }

        /// <summary>
        /// Each value is copied through its property, so every assignment goes through the setter.
        /// The guarded properties notify only where the source differs from the new object's
        /// current value.
        /// </summary>
        private void CopyProjectInformation(Project project)
        {
            ProjectName = project.ProjectName;
            ProjectApplicationVersion = project.ProjectApplicationVersion;
            LastSaveProjectName = project.LastSaveProjectName;
            Surface = project.Surface;
            // Setting the enum property raises both ProjectType and ProjectTypeIndex.
            ProjectType = project.ProjectType;
            KnxTopologyType = project.KnxTopologyType;
            CustomerName = project.CustomerName;
            CustomerTown = project.CustomerTown;
            CustomerAddress = project.CustomerAddress;
            CustomerCountryIndex = project.CustomerCountryIndex;
            CustomerCountry = project.CustomerCountry;
            // The source's value is assigned as is, rather than rebuilt from
            // Preferences.Instance.Infos as the default constructor does.
            ProjectPreferences = project.ProjectPreferences;
            Floors = project.Floors;
            CurrentFloorId = project.CurrentFloorId;
            CurrentOpenSidePanel = project.CurrentOpenSidePanel;
            CreateZoneFirstWarning = project.CreateZoneFirstWarning;
            CreateDeviceInZoneWarning = project.CreateDeviceInZoneWarning;
        }
    }
}

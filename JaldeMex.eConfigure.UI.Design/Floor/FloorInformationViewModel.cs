/*
 * Backs a modal dialog for creating or editing a floor: it holds the floor's name, description and
 * plan image bytes, checks the name through IDataErrorInfo, and lets the user pick a plan file.
 * The constructor loads a default plan image, then fills the fields from the floor being edited or
 * from defaults, and builds PlanPreview from Plan. Selecting a plan turns a PDF or image file into
 * bytes, refreshes the preview and writes a small JPEG thumbnail beside the project path. Ok and
 * Cancel set ButtonResult and then invoke CloseModal, so the caller must assign CloseModal before
 * either command runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.Resources;
using Application = System.Windows.Application;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;

namespace JaldeMex.Omega.UI.Design.Floor
{
    public class FloorInformationViewModel : NotifyPropertyChangedBase, IDataErrorInfo
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Names of the existing floors, used by the duplicate check; when null, that check is
        /// skipped entirely.
        /// </summary>
        private readonly IEnumerable<string> floorNames;

        private readonly string currentProjectPath;
        private string name;
        private string description;
        private byte[] plan;
        private BitmapImage planPreview;
        private string message;
        private bool validatedInfo;
        /// <summary>
        /// Bytes of the default plan image, or null when the file was found in neither location;
        /// used for new floors and when plan selection ends with no plan set.
        /// </summary>
        private readonly byte[] defaultPlan;
        /// <summary>
        /// Name the floor had when the dialog opened, or empty for a new floor; it lets the
        /// duplicate check accept the floor keeping its own name.
        /// </summary>
        private readonly string editedFloorName;

        private ICommand selectPlan;
        private ICommand ok;
        private ICommand cancel;

        #region Properties

        /// <summary>
        /// Name of the Floor
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Description of the Floor
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// the plan of the floor
        /// </summary>
        public byte[] Plan
        {
            get { return plan; }
            set
            {
                plan = value;
                OnPropertyChanged("Plan");
            }
        }

        /// <summary>
        /// the plan preview of the floor
        /// </summary>
        public BitmapImage PlanPreview
        {
            get { return planPreview; }
            set
            {
                planPreview = value;
                OnPropertyChanged("PlanPreview");
            }
        }

        /// <summary>
        ///  Message for warning the user when he does not enter a valid info
        /// </summary>
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// determine if the info are validated or not
        /// </summary>
        public bool ValidatedInfo
        {
            get { return validatedInfo; }
            set
            {
                validatedInfo = value;
                OnPropertyChanged("ValidatedInfo");
            }
        }

        #endregion

        #region Commands
        /// <summary>
        ///  Select Plan command
        /// </summary>
        public ICommand SelectPlan
        {
            // Each command is created on first access and cached in its field, so bindings always
            // get the same instance.
            get { return selectPlan ?? (selectPlan = new DelegateCommand(SelectPlanExecute)); }
        }

        /// <summary>
        ///  Ok command
        /// </summary>
        public ICommand Ok
        {
            get { return ok ?? (ok = new DelegateCommand(OkExecute)); }
        }

        /// <summary>
        ///  Cancel command
        /// </summary>
        public ICommand Cancel
        {
            get { return cancel ?? (cancel = new DelegateCommand(CancelExecute)); }
        }

        #endregion


        #region Interface methods
        /// <summary>
        /// Set to CANCEL in the constructor, so closing the dialog any way other than Ok reads as a
        /// cancel.
        /// </summary>
        public DialogButtonResult ButtonResult { get; set; }

        /// <summary>
        ///  Action used to close modal
        /// </summary>
        public Action CloseModal { get; set; }

        /// <summary>
        /// Null means there is no object-level error; validation happens only per property through
        /// the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Only "Name" is validated; for any other column Message is returned unchanged, so it
        /// carries whatever the last Name check stored.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Name")
                {
                    Message = string.Empty;
                    // Whitespace-only input such as "   " is rejected like an empty name, and
                    // ValidatedInfo turns false.
                    if (string.IsNullOrEmpty(name) || name.Trim() == "")
                    {
                        ValidatedInfo = false;
                        Message = Resources.Resources_Design.msgErrorNameEmpty;
                        return Message;
                    }

                    ValidatedInfo = true;

                    if (floorNames != null)
                    {

                        foreach (string otherName in floorNames)
                        {
                            // Comparisons are trimmed and case-sensitive. Example: editing
                            // "Ground" while the box holds "Ground " makes both trimmed names
                            // equal, so no duplicate is reported even though floorNames contains
                            // "Ground"; renaming it to "First" when floorNames holds " First"
                            // matches after trimming and reports duplication.
                            if (name.Trim() != editedFloorName.Trim() && otherName.Trim() == name.Trim())
                            {
                                ValidatedInfo = false;
                                Message = Resources.Resources_Design.msgErrorFloorNameDuplication;
                                return Message;
                            }
                        }

                    }
                }


                return Message;
            }
        }

        #endregion


        public FloorInformationViewModel(IEnumerable<string> floorNames, FloorViewModel floorEdited, string currentProjectPath)
        {
            try
            {
                this.floorNames = floorNames;
                this.currentProjectPath = currentProjectPath;
                // This local shadows the field and supplies the empty starting name for a new
                // floor.
                string name = string.Empty;

                // The relative path resolves against the current working directory; if nothing is
                // there, the same relative path is tried under the executing assembly's folder.
                string defaultFloorFile = Path.Combine("Floor/Images/", "defaultFloorPlan.jpg");
                if (!File.Exists(defaultFloorFile))
                {
                    defaultFloorFile = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), defaultFloorFile);
                    if (!File.Exists(defaultFloorFile))
                    {
                        logger.Error("defaultFloorFile is not found, nor in relative path, nor in assembly local folder");
                        defaultFloorFile = null;
                    }
                }
                
                // With no default file, defaultPlan stays null, so a new floor starts with a null
                // Plan.
                if(defaultFloorFile != null)
                    defaultPlan = Modules.Import.Import.ImageToByteArray(Image.FromFile(defaultFloorFile));
                else
                    defaultPlan = null;

                if (floorEdited != null)
                {
                    editedFloorName = floorEdited.Name;
                    Name = floorEdited.Name;
                    Description = floorEdited.Description;
                    // The edited floor's BitmapImage is converted to bytes so Plan holds bytes
                    // whatever the source.
                    Plan = ProductImageHelper.GetBytesFromBitmapImage(floorEdited.Plan);
                }
                else
                {
                    editedFloorName = string.Empty;
                    Name = name;
                    Description = string.Empty;
                    Plan = defaultPlan;
                }

                // Built after either branch has set Plan, so the preview always matches the
                // starting plan.
                PlanPreview = Modules.Import.Import.ByteArrayToBitmapImage(Plan);
                ButtonResult = DialogButtonResult.CANCEL;
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the caller that opens the dialog sees the construction
                // failure.
                logger.Error(ex, "error on FloorInformationVM {0}", ex);
                throw;
            }
        }

        /// <summary>
        /// called by the command SelectPlan
        /// </summary>
        private void SelectPlanExecute()
        {
            try
            {
                string sourcePathPlanFile = Modules.Import.Import.SelectFloorPlan();

                // An empty path means no file was chosen; the current plan is kept, falling back
                // to defaultPlan only when there is none.
                if (string.IsNullOrEmpty(sourcePathPlanFile))
                {
                    if (Plan == null)
                        Plan = defaultPlan;
                }
                else
                {
                    Image img;

                    if (Path.GetExtension(sourcePathPlanFile).ToLower() == ".pdf")
                    {
                        // The PDF is rendered to a bitmap with 1920 and 1080 passed as sizes; a
                        // null result shows a warning and returns with Plan and PlanPreview
                        // untouched.
                        img = ProductImageHelper.ConvertPdfToBitmap(sourcePathPlanFile, 1920, 1080);

                        if (img == null)
                        {
                            ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources.Resources_Design.msgErrorImportFloorPlanPdf, true, Resources.Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Warning);
                            return;
                        }
                    }
                    else
                    {
                        // Any other extension is loaded directly; a file that is not a readable
                        // image throws and ends in the catch below as an error dialog.
                        img = Image.FromFile(sourcePathPlanFile);
                    }


                    Plan = Modules.Import.Import.ImageToByteArray(img);

                    PlanPreview = Modules.Import.Import.ByteArrayToBitmapImage(Plan);

                    // Runs after Plan and PlanPreview are already updated, so an exception here
                    // still shows the import error although the new plan is kept.
                    SavePlanForThumbnail(Plan);
                }
            }

            catch (Exception ex)
            {
                logger.Error(ex, "Error while importing a floor plan: {0}", ex);
                string message = Resources.Resources_Design.msgErrorImportFloorPlan;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, message, true, Resources.Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error);
            }

        }

        /// <summary>
        /// save the current floor plan in the project directory ( <PROJECT_NAME>/Project.jpg)
        /// </summary>
        /// <param name="floorPlan">the current imported floor plan</param>
        private void SavePlanForThumbnail(byte[] floorPlan)
        {
            // Target thumbnail size in pixels, 254 wide and 145 high.
            Size sizeRelaunchHome = new Size(254, 145);
            Image imageResized = Modules.Import.Import.ResizeImage(Modules.Import.Import.ByteArrayToImage(floorPlan), sizeRelaunchHome);

            // Path.ChangeExtension replaces the project file's extension, e.g. "C:\p\House.proj"
            // becomes "C:\p\House.jpg".
            string filePath = Path.ChangeExtension(currentProjectPath, "jpg");
            // The thumbnail is written here with Image.Save's default encoder, then written again
            // as JPEG below when IsFileLocked reports the file as free, overwriting this copy.
            imageResized.Save(filePath);

            if (!Modules.Import.Import.IsFileLocked(filePath))
            {
                imageResized.Save(filePath, ImageFormat.Jpeg);
            }
        }

        /// <summary>
        ///  called by the command OK
        /// </summary>
        private void OkExecute()
        {
            // ButtonResult is set before CloseModal so whoever reacts to the dialog closing
            // already reads OK.
            ButtonResult = DialogButtonResult.OK;
            CloseModal();
        }

        /// <summary>
        ///  called by the command CANCEL
        /// </summary>
        private void CancelExecute()
        {
            ButtonResult = DialogButtonResult.CANCEL;
            CloseModal();
        }

    }
}

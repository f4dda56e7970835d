/*
 * Backs the solution properties dialog: name, description, six category flags and two images. Each
 * image is held both as base64 text for saving and as a BitmapImage for preview. WPF validation
 * calls the indexer, which checks the name and keeps ValidatedInfo and Message current. The select
 * commands let the user pick an image file, encode it and refresh the preview, scaling the icon to
 * 21x21 first. Ok and Cancel only set ButtonResult and call CloseModal, which the caller must
 * assign, and the caller then reads the properties.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Modules.Import;
using JaldeMex.Omega.UI.Design.Resources;

namespace JaldeMex.Omega.UI.Design.Solution
{
    public class SolutionInformationViewModel : NotifyPropertyChangedBase, IDataErrorInfo
    {
        /// <summary>
        /// Shared class logger, used by the image select handlers when loading fails.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        #region Variables

        private string name;
        private string description;
        private string message;
        /// <summary>
        /// Reflects the outcome of the latest Name validation; only the indexer writes it.
        /// </summary>
        private bool validatedInfo;

        private ICommand ok;
        private ICommand cancel;
        private ICommand selectThumbnail;
        private ICommand selectIcon;

        private BitmapImage thumbnailPreview;
        private BitmapImage iconPreview;
        #endregion

        #region Dependency properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public bool ValidatedInfo
        {
            get
            {
                return validatedInfo;
            }

            set
            {
                validatedInfo = value;
                OnPropertyChanged(nameof(ValidatedInfo));
            }
        }

        /// <summary>
        /// Represents the button command ok.
        /// </summary>
        public ICommand Ok
        {
            get
            {
                return ok ?? (ok = new DelegateCommand(OkExecute));
            }
        }

        /// <summary>
        /// Represents the button command cancel.
        /// </summary>
        public ICommand Cancel
        {
            get
            {
                return cancel ?? (cancel = new DelegateCommand(CancelExecute));
            }
        }

        public ICommand SelectThumbnail
        {
            get
            {
                return selectThumbnail ?? (selectThumbnail = new DelegateCommand(SelectThumbnailExecute));
            }
        }

        public ICommand SelectIcon
        {
            get
            {
                return selectIcon ?? (selectIcon = new DelegateCommand(SelectIconExecute));
            }
        }

        /// <summary>
        /// Represents the button the dialog was closed with.
        /// </summary>
        public DialogButtonResult ButtonResult { get; set; }

        /// <summary>
        /// Represents the action that closes the dialog.
        /// </summary>
        public Action CloseModal { get; set; }
        #endregion

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Category flags are auto-properties with no change notification. The edit constructor
        /// copies them from the solution.
        /// </summary>
        public bool IsHeating { get; set; }

        public bool IsBlinds { get; set; }

        public bool IsCooling { get; set; }

        public bool IsShutters { get; set; }

        public bool IsVentilation { get; set; }

        public bool IsLighting { get; set; }

        public BitmapImage ThumbnailPreview
        {
            get
            {
                return thumbnailPreview;
            }
            set
            {
                thumbnailPreview = value;
                OnPropertyChanged(nameof(ThumbnailPreview));
            }
        }

        public BitmapImage IconPreview
        {
            get
            {
                return iconPreview;
            }
            set
            {
                iconPreview = value;
                OnPropertyChanged(nameof(IconPreview));
            }
        }

        /// <summary>
        /// Base64 text of the chosen thumbnail, set by the constructor or SelectThumbnailExecute.
        /// It is kept beside ThumbnailPreview so the saved data and the preview come from the same
        /// bytes.
        /// </summary>
        public string StringThumbnailForSerialization { get; private set; }

        /// <summary>
        /// Base64 text of the icon, set by the constructor or SelectIconExecute.
        /// </summary>
        public string StringIconForSerialization { get; private set; }

        #region IDataErrorInfo Members

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <value></value>
        public string this[string columnName]
        {
            // For Name, Message is cleared first, and a null, empty or whitespace-only name then
            // fails: ValidatedInfo becomes false and msgErrorSolutionNameEmpty is returned.
            // Example: "  " trims to "" and fails, while "Main" sets ValidatedInfo true and
            // returns the empty Message. For any other property nothing is checked, and the
            // current Message is returned as is.
            get
            {
                if (columnName == nameof(Name))
                {
                    Message = string.Empty;
                    if (string.IsNullOrEmpty(name) || name.Trim() == "")
                    {
                        ValidatedInfo = false;
                        Message = Resources_Design.msgErrorSolutionNameEmpty;
                        return Message;
                    }

                    ValidatedInfo = true;
                }

                return Message;
            }
        }
        #endregion

        /// <summary>
        /// New solution: strings, flags and images stay at their defaults, and the result starts as
        /// Cancel.
        /// </summary>
        public SolutionInformationViewModel()
        {
            this.ButtonResult = DialogButtonResult.Cancel;
        }

        /// <summary>
        /// Edit constructor; the solution must be non-null. Name and Description go through their
        /// setters and raise PropertyChanged, while the category flags are copied directly.
        /// </summary>
        public SolutionInformationViewModel(SolutionToSerialize solution)
        {
            // Set everything

            this.Name = solution.Name;
            this.Description = solution.Description;

            this.IsHeating = solution.IsHeating;
            this.IsBlinds = solution.IsBlinds;
            this.IsCooling = solution.IsCooling;
            this.IsShutters = solution.IsShutters;
            this.IsVentilation = solution.IsVentilation;
            this.IsLighting = solution.IsLighting;

            // First the thumbnail 
            StringThumbnailForSerialization = solution.ImageForSerialization;
            // Import.StringToImage decodes the stored base64 text into the preview. The text
            // itself is kept, so it can be read back unchanged if no new image is chosen.
            ThumbnailPreview = Import.StringToImage(StringThumbnailForSerialization);

            // Finally the icon
            StringIconForSerialization = solution.IconForSerialization;
            IconPreview = Import.StringToImage(StringIconForSerialization);

            // Starts as Cancel so that only OkExecute reports OK.
            ButtonResult = DialogButtonResult.Cancel;
        }

        /// <summary>
        /// Closes the dialog with ok
        /// </summary>
        private void OkExecute()
        {
            // Unlike the scene dialog, nothing is collected here; the caller reads the bound
            // properties directly. CloseModal must be set, or this throws.
            this.ButtonResult = DialogButtonResult.OK;
            this.CloseModal();
        }

        /// <summary>
        /// Closes the dialog with cancel
        /// </summary>
        private void CancelExecute()
        {
            this.ButtonResult = DialogButtonResult.Cancel;
            this.CloseModal();
        }

        private void SelectThumbnailExecute()
        {
            try
            {
                // Import.SelectImportImage returns a path, or null when nothing is chosen, in
                // which case the thumbnail is left as is. Otherwise the file is loaded and
                // converted to bytes, and the same bytes feed both the base64 string and the
                // preview.
                string filename = Import.SelectImportImage();

                if (filename == null)
                    return;

                // Store in a byte array
                byte[] bytes = Import.ImageToByteArray(System.Drawing.Image.FromFile(filename));
                // Text
                StringThumbnailForSerialization = Convert.ToBase64String(bytes);
                // Preview
                ThumbnailPreview = Import.ByteArrayToBitmapImage(bytes);
            }
            catch (Exception ex)
            {
                // Any failure in loading, converting or previewing is logged with the exception
                // and reported in a modal error box over the main window. Values assigned before
                // the failure remain.
                logger.Error(ex, "error on SelectThumbnailExecute: {0}", ex);
                string message = Resources_Design.msgErrorImportThumbnail;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, message, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error, string.Empty, string.Empty);
            }
        }

        private void SelectIconExecute()
        {
            try
            {
                // Same flow as the thumbnail, except that ProductImageHelper.ScaleBitmap resizes
                // the loaded image to 21 by 21 before it is encoded.
                string filename = Import.SelectImportImage();

                if (filename == null)
                    return;

                // Uniformize to 21x21
                byte[] bytes = Import.ImageToByteArray(ProductImageHelper.ScaleBitmap(System.Drawing.Image.FromFile(filename), 21, 21));

                // Text
                StringIconForSerialization = Convert.ToBase64String(bytes);
                // Preview
                IconPreview = Import.ByteArrayToBitmapImage(bytes);
            }
            catch (Exception ex)
            {
                // Errors are logged and shown as for the thumbnail, with the same message text.
                logger.Error(ex, "error on SelectIconExecute: {0}", ex);
                string message = Resources_Design.msgErrorImportThumbnail;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, message, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error, string.Empty, string.Empty);
            }
        }
    }
}

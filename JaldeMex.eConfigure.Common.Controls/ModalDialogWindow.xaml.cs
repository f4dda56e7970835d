/*
 * Hosts either a control or a plain message string in a modal window with a row of result buttons,
 * and reports which one closed it. The constructor builds a ModalDialogWindowViewModel, fills its
 * Buttons from AddButton and, for string content, its Icon from AddIcon, then makes it the
 * DataContext the XAML binds to. Closing runs through the view model's RequestClose event:
 * OnRequestClose copies viewModel.DialogResult into Result and closes the window, which lets
 * ShowDialog return it. When the dialog has an owner, ShowDialog lays a DialogAdorner over the
 * owner's content while the dialog is open. The static ShowModalDialog overloads create, show and
 * read the result in one call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using JaldeMex.Omega.Common.Controls.Resources;
using System.Windows.Documents;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows.Media;
using NLog;

namespace JaldeMex.Omega.Common.Controls
{
    public partial class ModalDialogWindow : System.Windows.Window
    {
        /// <summary>
        /// Created in the constructor and used as DataContext; OnRequestClose reads its
        /// DialogResult when it asks to close.
        /// </summary>
        public ModalDialogWindowViewModel viewModel;
        /// <summary>
        /// Local logger
        /// </summary>
        private static readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>The result.</value>
        public DialogButtonResult Result { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="JaldeMex.Omega.Common.Controls.ModalDialogWindow"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="content">The content.</param>
        public ModalDialogWindow(Window owner, object content, bool withHeader, string title, DialogButtons buttons = DialogButtons.None, DialogIcon icon = DialogIcon.None, string confirmMsg = "", string confirmTitle="")
        {            
            // InitializeComponent must run first, because MainGrid, DialogHeader, CloseButton and
            // PartNormalButtons used below are the XAML elements it creates.
            InitializeComponent();
            // A null owner leaves Owner unset, which later makes ShowDialog skip the adorner and
            // show a plain modal window.
            if (owner != null)
                Owner = owner;
            viewModel = new ModalDialogWindowViewModel(content, withHeader, title, confirmMsg, confirmTitle);
            var lstButton = AddButton(buttons);
            DataContext = viewModel;            
            // Only a message string gets an icon and a 700-pixel width cap; for other content no
            // icon is assigned and its own size is kept.
            if ( content is string)
            {
                var Img = AddIcon(icon);
                viewModel.Icon = Img;
                MainGrid.MaxWidth = 700; 
            }
            // DialogButtons.None, the constructor default, gives an empty list and so a dialog
            // without result buttons.
            viewModel.Buttons = lstButton;
            viewModel.RequestClose += OnRequestClose;
            // The header acts as a drag handle, since DragMove moves the window while the left
            // button is held.
            DialogHeader.MouseLeftButtonDown += (o, e) => DragMove();
            this.ContentRendered += ModalDialogWindow_ContentRendered;

            if ( !withHeader )
                CloseButton.Foreground = (Brush)TryFindResource("SEColor_DarkGrey");
        }

        /// <summary>
        /// Runs after the first render, when the button containers exist, and gives keyboard focus
        /// to the first result button.
        /// </summary>
        private void ModalDialogWindow_ContentRendered(object sender, EventArgs e)
        {
          
            if ( PartNormalButtons.Items != null && PartNormalButtons.Items.Count > 0 )
            {
                // ContainerFromIndex(0) is the container generated for the first item; its first
                // visual child is taken to be the Button from the item template, and the cast
                // throws if it is anything else.
                var itemsControl = PartNormalButtons.ItemContainerGenerator.ContainerFromIndex(0);
                var item = (System.Windows.Controls.Button)VisualTreeHelper.GetChild(itemsControl, 0);                
                item?.Focus();
            }

        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <returns>The dialog.</returns>
        /// <param name="isModal">If set to <c>true</c> is modal.</param>
        public DialogButtonResult ShowDialog(bool isModal = true)
        {
            // Any exception while showing is logged and reported as Cancel; this includes an owner
            // whose content has no adorner layer, where GetAdornerLayer returns null and Add then
            // fails.
            try
            {
                if (isModal && this.Owner == null)
                    base.ShowDialog();
                else if (isModal)
                {
                    // Assumes the owner's Content is a FrameworkElement; the adorner covers it for
                    // as long as the modal loop runs.
                    var actualFramework = (FrameworkElement)this.Owner.Content;
                    var adornerLayer = AdornerLayer.GetAdornerLayer(actualFramework);
                    var da = new DialogAdorner(actualFramework);
                    adornerLayer.Add(da);

                    // base.ShowDialog blocks until the window closes, so the adorner is removed
                    // only after the close.
                    base.ShowDialog();

                    adornerLayer.Remove(da);
                }
                else
                    this.Show();

                // On the non-modal path Show returns at once, so OnRequestClose has not yet set
                // Result when it is read here.
                return this.Result;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return DialogButtonResult.Cancel;
            }
        }

        /// <summary>
        /// Show a Modal dialog to display a message to user
        /// </summary>
        /// <param name="owner">The window parent of this dialog</param>
        /// <param name="content">The Content of dialog To display. Can be a UserControl or string (To display a message)</param>
        /// <param name="buttons">the buttons</param>
        /// <param name="icon">the icon</param>
        /// <returns>The Button clicked for closing dialog</returns>
        public static DialogButtonResult ShowModalDialog(Window owner, object content, bool withHeader = false, string title = "", DialogButtons buttons = DialogButtons.Ok, DialogIcon icon = DialogIcon.None, string confirmMsg = "", string confirmTitle = "")
        {         
            // The instance ShowDialog catches its own exceptions, so this catch covers failures
            // while building the dialog in the constructor.
            try
            {
                var dialog = new ModalDialogWindow(owner, content, withHeader, title, buttons, icon,confirmMsg, confirmTitle);
                dialog.ShowDialog(true); //Always be modal
                return dialog.Result;
            }
            catch (Exception e)
            {
                logger.Error(e);
                return DialogButtonResult.Cancel;
            }
        }
        /// <summary>
        /// Variant without an owner for a message: the window is centered on screen, limited to 500
        /// by 500, shown in the taskbar, and its close button is hidden.
        /// </summary>
        public static DialogButtonResult ShowModalDialog(string windowTitle, string description, bool withHeader = false, string title = "", DialogButtons buttons = DialogButtons.Ok, DialogIcon icon = DialogIcon.None)
        {
            ModalDialogWindow modal = new Omega.Common.Controls.ModalDialogWindow(null, description, withHeader, title, buttons, icon)
            {
                DialogWindow = { Title = windowTitle },
                CloseButton = { Visibility = Visibility.Hidden },
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                MaxHeight = 500,
                MaxWidth = 500,
                ShowInTaskbar = true
            };

            ((Window)modal).ShowDialog();
            // The cast above calls Window.ShowDialog directly, which skips the adorner logic and
            // the exception handling of the instance ShowDialog; Result is set by OnRequestClose
            // before that call returns.
            return modal.Result;
        }
        /// <summary>
        /// Adds the icon.
        /// </summary>
        /// <returns>The icon.</returns>
        /// <param name="iconChoice">Icon choice.</param>
        static public BitmapImage AddIcon(DialogIcon iconChoice)
        {
            // Maps each listed DialogIcon to an image packed in this assembly; None and any value
            // not listed return null.
            BitmapImage bitmapFinal = null;
            switch (iconChoice)
            {
                // UriSource is set between BeginInit and EndInit, so it is applied once and
                // loading starts at EndInit.
                case DialogIcon.Checked:
                    bitmapFinal = new BitmapImage();
                    bitmapFinal.BeginInit();
                    bitmapFinal.UriSource = new Uri("pack://application:,,,/JaldeMex.eConfigure.Common.Controls;component/Resources/Images/IconChecked.jpg");
                    bitmapFinal.EndInit();
                    break;
                case DialogIcon.CriticalNotification:
                    bitmapFinal = new BitmapImage();
                    bitmapFinal.BeginInit();
                    bitmapFinal.UriSource = new Uri("pack://application:,,,/JaldeMex.eConfigure.Common.Controls;component/Resources/Images/IconCritical.jpg");
                    bitmapFinal.EndInit();
                    break;
                case DialogIcon.NonCriticalNotification:
                    bitmapFinal = new BitmapImage();
                    bitmapFinal.BeginInit();
                    bitmapFinal.UriSource = new Uri("pack://application:,,,/JaldeMex.eConfigure.Common.Controls;component/Resources/Images/IconNonCritical.jpg");
                    bitmapFinal.EndInit();
                    break;
                case DialogIcon.SafetyMessage:
                    bitmapFinal = new BitmapImage();
                    bitmapFinal.BeginInit();
                    bitmapFinal.UriSource = new Uri("pack://application:,,,/JaldeMex.eConfigure.Common.Controls;component/Resources/Images/IconSafety.jpg");
                    bitmapFinal.EndInit();
                    break;
                case DialogIcon.None:
                    break;
            }

            return bitmapFinal;
        }

        /// <summary>
        /// Adds the button.
        /// </summary>
        /// <returns>The button.</returns>
        /// <param name="buttons">Buttons.</param>
        static public List<DialogButtonItem> AddButton(DialogButtons buttons)
        {
            // Entries appear in list order, so the first one (Ok, Yes, Close or Stop) is the
            // button that ContentRendered focuses.
            List<DialogButtonItem> lstButton = new List<DialogButtonItem>();
            switch (buttons)
            {
                #region Ok
                case DialogButtons.Ok:
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnOk, Result = DialogButtonResult.Ok });
                    break;
                #endregion

                #region OkCancel
                case DialogButtons.OkCancel:
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnOk, Result = DialogButtonResult.Ok });
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnCancel, Result = DialogButtonResult.Cancel});
                    break;
                #endregion

                #region YesNo
                case DialogButtons.YesNo:
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnYes, Result = DialogButtonResult.Yes });
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnNo, Result = DialogButtonResult.No });
                    break;
                #endregion

                #region YesNoCancel
                case DialogButtons.YesNoCancel:
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnYes, Result = DialogButtonResult.Yes });
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnNo, Result = DialogButtonResult.No });
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnCancel, Result = DialogButtonResult.Cancel });
                    break;
                #endregion

                #region Close
                case DialogButtons.Close:
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnClose, Result = DialogButtonResult.Close });
                    break;
                #endregion

                #region Stop                
                case DialogButtons.Stop:
                    // Stop has its own caption but reports DialogButtonResult.Close, the same
                    // result as the Close button.
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnStop, Result = DialogButtonResult.Close });
                    break;
                #endregion

                #region OkDelete
                case DialogButtons.OkDelete:
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnOk, Result = DialogButtonResult.Ok });
                    lstButton.Add(new DialogButtonItem { Caption = Resources_Controls.btnDelete, Result = DialogButtonResult.Delete });
                    break;
                #endregion
                // None and any value not listed yield an empty list.
                default:
                    break;
            }

            return lstButton;
        }

        /// <summary>
        /// Handler for the view model's RequestClose; it first unhooks itself and ContentRendered,
        /// so a repeated request no longer reaches it, then copies DialogResult into Result before
        /// Close so that ShowDialog returns that value.
        /// </summary>
        public void OnRequestClose(object sender, EventArgs e)
        {
            viewModel.RequestClose -= OnRequestClose;
            Result = viewModel.DialogResult;
            this.ContentRendered -= ModalDialogWindow_ContentRendered;
            this.Close();           
        }
    }
}

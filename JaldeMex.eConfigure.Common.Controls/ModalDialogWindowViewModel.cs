/*
 * Backs a modal dialog that shows either a hosted control or a plain text message, offers buttons,
 * and reports which button closed it. The CloseWindow command receives the clicked
 * DialogButtonItem. When a confirmation message was given, the user must first answer Yes in a
 * second dialog. Only then is the result stored and RequestClose raised so the view can close.
 */
using JaldeMex.Omega.Common.Toolkit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace JaldeMex.Omega.Common.Controls
{
    public class ModalDialogWindowViewModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public UserControl Content { get; set; }
        public bool WithHeader { get; set; }
        public BitmapImage Icon { get; set; }
        public bool ShowIcon { get { if (Icon != null) return true; return false;  } }
        /// <summary>
        /// Text is shown only when no control is hosted, for example when a string was passed to
        /// the constructor.
        /// </summary>
        public bool ShowDescription { get { if (Content == null) return true; return false; } }

        private ICommand closeWindow;
        public ICommand CloseWindow
        {
            get
            {
                // Created on first access and reused afterwards; its parameter is a
                // DialogButtonItem, which may be null.
                return closeWindow ?? (closeWindow = new DelegateCommand<DialogButtonItem>(CloseWindowExecute));
            }
        }
        private DialogButtonResult dialogResult;
        /// <summary>
        /// Gets the dialog result.
        /// </summary>
        /// <value>The dialog result.</value>
        public DialogButtonResult DialogResult { get { return dialogResult; } }

        public System.Collections.Generic.IEnumerable<DialogButtonItem> Buttons { get; set; }
        public bool NormalButtonAreaVisibility { get { return Buttons.Any(); } }
        public string ConfirmationMessageBeforeClosing { get; }
        public string ConfirmationTitleMessageBeforeClose { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ModalDialogWindowViewModel"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The content.</param>
        public ModalDialogWindowViewModel(object content, bool header = false, string title = "", string confirmationMessageBeforeClosing = "", string confirmationTitleMessageBeforeClose = "")
        {
            // A UserControl becomes the hosted content and a string becomes the description; any
            // other type sets neither.
            if ( content is UserControl )
                Content = (UserControl)content;
            else if ( content is string )
            {
                Description = (string)content;
            }
            Title = title;
            WithHeader = header;
            // Empty strings are turned into null, and null is what CloseWindowExecute tests to
            // skip the confirmation step.
            ConfirmationMessageBeforeClosing = confirmationMessageBeforeClosing != string.Empty ? confirmationMessageBeforeClosing : null;
            ConfirmationTitleMessageBeforeClose = confirmationTitleMessageBeforeClose != string.Empty ? confirmationTitleMessageBeforeClose : null;
        }

        /// <summary>
        /// Occurs when [request close].
        /// </summary>
        public event EventHandler RequestClose;
        /// <summary>
        /// Closes the window execute.
        /// </summary>
        private void CloseWindowExecute(DialogButtonItem item)
        {
            if ( ConfirmationMessageBeforeClosing != null )
            {
                // The confirmation dialog is owned by the application's main window; answering No
                // leaves this dialog open and its result unchanged.
                if ( ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, ConfirmationMessageBeforeClosing, true,
                    ConfirmationTitleMessageBeforeClose, DialogButtons.YesNo, DialogIcon.SafetyMessage) == DialogButtonResult.Yes )
                {
                    Close(item);
                }
            }
            else Close(item);
        }

        private void Close(DialogButtonItem item)
        {
            // A null item yields DialogButtonResult.Close; otherwise the button's own result is
            // kept.
            if ( item == null )
                dialogResult = DialogButtonResult.Close;
            else dialogResult = item.Result;
            // The result is stored before RequestClose is raised, so handlers can read
            // DialogResult.
            if ( RequestClose != null )
                RequestClose(this, EventArgs.Empty);
        }
    }
}

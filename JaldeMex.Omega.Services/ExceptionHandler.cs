/*
 * Logs exceptions, tells the user through a critical modal dialog and, for InvalidProjectException
 * or EmptyProjectException, tags the carried project metadata as corrupted. ExceptionHandler only
 * reacts to those two project exceptions and quietly returns after logging any other type.
 * CrashExceptionHandler also handles every other exception with a generic crash message. If its
 * own recovery throws, it logs that failure, shows a last dialog and shuts the application down.
 */
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.Resources;
using System;

namespace JaldeMex.Omega.Services
{
    /// <summary>
    /// Handles exceptions raised while loading a project: the project is reported as invalid and tagged as corrupted.
    /// </summary>
    public static class ExceptionHandler
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null exception is ignored. Any other exception goes to HandleProjectException, which
        /// does its own type filtering.
        /// </summary>
        public static void HandleException(Exception exception)
        {
            if (exception != null)
            {
                HandleProjectException(exception);
            }
        }

        private static void HandleProjectException(Exception exception)
        {
            // Logging comes before the type check, so every non-null exception is recorded even
            // when no dialog follows.
            logger.Error(exception, "An invalid project exception occurred: {0}", exception);

            ProjectMetadata invalidProject;
            // The as-casts give null for any other type. For example, an ArgumentException leaves
            // invalidProject null and the method returns at the next check.
            var invalidProjectException = exception as InvalidProjectException;

            if (invalidProjectException != null)
                invalidProject = invalidProjectException.ProjectMetadata;
            else
                invalidProject = (exception as EmptyProjectException)?.ProjectMetadata;
            if (invalidProject == null)
                return;

            // The project name fills the placeholder in the resource format string.
            string msgErrorPrjInvalid = string.Format(Resources_ProjectManagement.msgErrorOpenInvalidProject, invalidProject.Name);
            ModalDialogWindow.ShowModalDialog(Resources_ProjectManagement.msgApplicationCrashWindowTitle, msgErrorPrjInvalid, true, Resources_ProjectManagement.msgApplicationCrashHeader, DialogButtons.OK, DialogIcon.Critical);

            // Tagging runs only after the dialog call returns.
            ProjectManagerService.TagProjectAsCorrupted(invalidProject);
        }
    }

    /// <summary>
    /// This exception handler will handle the following exceptions:
    /// - InvalidProjectException or EmptyProjectException, displays a message to declare project as invalid
    /// - Others, an unknown exception, display a message to advice user.
    /// </summary>
    public class CrashExceptionHandler
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The exception may be null. It is then logged without details and takes the default
        /// branch below.
        /// </summary>
        public static void Standalone_HandleException(Exception exception)
        {
            if (exception != null)
            {
                logger.Error(exception, "An unhandled exception occurred: {0}", exception);
            }
            else
            {
                logger.Error("An unhandled exception occurred");
            }

            try
            {
                //case of ProjectManagement: project Invalid exception
                //case of ProjectManagement:Empty project
                if (exception is InvalidProjectException || exception is EmptyProjectException)
                {
                    ProjectMetadata invalidProject;

                    // Both types expose ProjectMetadata separately, so the cast picks the matching
                    // one. For example, an EmptyProjectException takes the else branch.
                    if (exception is InvalidProjectException)
                        invalidProject = ((InvalidProjectException)exception).ProjectMetadata;
                    else
                        invalidProject = ((EmptyProjectException)exception).ProjectMetadata;

                    // Uses the error-management crash text, unlike ExceptionHandler, which uses
                    // the project-management resources.
                    string msgErrorPrjInvalid = string.Format(Resources_ErrorManagment.msgApplicationCrashDescription, invalidProject.Name);
                    ModalDialogWindow.ShowModalDialog(Resources_ErrorManagment.msgApplicationCrashWindowTitle, msgErrorPrjInvalid, true, Resources_ErrorManagment.msgApplicationCrashHeader, DialogButtons.OK, DialogIcon.Critical);

                    ProjectManagerService.TagProjectAsCorrupted(invalidProject);
                }
                // case by default
                else
                {
                    // Forces the arrow cursor for the whole application while the dialog is shown.
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    // With a null exception the text is the description followed by a single
                    // trailing space.
                    string msgErrorUnhandledException = Resources_ErrorManagment.msgUnhandledExceptionDescription + " " + exception?.Message;
                    ModalDialogWindow.ShowModalDialog(Resources_ErrorManagment.msgApplicationCrashWindowTitle,
                                                      msgErrorUnhandledException,
                                                      true,
                                                      Resources_ErrorManagment.msgUnhandledExceptionHeader,
                                                      DialogButtons.OK, DialogIcon.Critical);
                }

                // Clearing the override hands cursor choice back to the UI elements. This is
                // reached from both branches only when nothing above threw.
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
            catch (Exception e)
            {
                // Any failure during recovery ends up here, whether from formatting, the dialogs
                // or tagging the project.
                logger.Error(e, "An unhandled exception occurred while trying to recover from a crash : {0}", e);

                ModalDialogWindow.ShowModalDialog(Resources_ErrorManagment.msgApplicationCrashWindowTitle,
                    Resources_ErrorManagment.msgApplicationCrashInCrashDescription,
                    true,
                    Resources_ErrorManagment.msgApplicationCrashInCrashHeader,
                    DialogButtons.OK, DialogIcon.Critical);
                // Ends the application after the crash-in-crash dialog, so no further recovery is
                // tried.
                System.Windows.Application.Current.Shutdown();
            }
        }
    }
}

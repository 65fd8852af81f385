using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

namespace IxriVia.Utilities.Exceptions
{
    /// <summary>
    /// Provides functionality to handle error with a default error dialog
    /// </summary>
    public class ExceptionHandler
    {
        /// <summary>
        /// Install default error handler
        /// </summary>
        public static void Install()
        {
            // Only exceptions on Windows Forms UI threads reach this handler; others go elsewhere.
            Application.ThreadException += DefaultExceptionHandler;

            // Must be set before any form is created, or it has no effect.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
        }

        /// <summary>
        /// highlevel system exception handler. called by custom handler or acts as default
        /// </summary>
        /// <param name="e">catched exceiption</param>
        public static void HandleException(Exception e)
        {
            DialogResult result = DialogResult.Cancel;
            try
            {
                string text = e.Message;
                // Appends a period so the message reads as a sentence; a null Message throws and
                // falls into the catch below.
                if(!(text.EndsWith(".") || text.EndsWith("!")))
                {
                    text += ".";
                }
                // These two exception types are shown as fatal with the full trace, and Cancel
                // exits the application.
                if ((e is NullReferenceException) || (e is DivideByZeroException))
                result = MessageBox.Show(text + "\nClick Cancel to terminate the application.\n\n" 
                                         + e.ToString() + e.StackTrace, 
                                         "Fatal error", 
                                         MessageBoxButtons.OKCancel, 
                                         MessageBoxIcon.Stop);
                else
                result = MessageBox.Show(text,
                                         "Error",
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Stop);
            }
            catch
            {
                // If the dialog itself fails, one last message is shown and the application exits
                // in any case.
                try
                {
                    // The first argument is the message text and the second the caption.
                    MessageBox.Show("Fatal Error. The application will terminate.", 
                                    "Fatal Error", 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Stop);
                }
                finally
                {
                    Application.Exit();
                }
            }

            // The result starts as Cancel, so an exception in the try block that is not caught
            // leads to exit; the plain error dialog returns OK and keeps running.
            if (result == DialogResult.Cancel)
                Application.Exit();
        }

        /// <summary>
        /// Default system exception handler. called by system if a catchble exception reaches application handler
        /// </summary>
        private static void DefaultExceptionHandler(object sender, ThreadExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }
    }
}

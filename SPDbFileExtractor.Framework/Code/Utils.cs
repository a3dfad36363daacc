using System;
using System.Linq;
using System.Windows.Forms;

namespace SPDbFileExtractor.Framework.Code
{
    public static class Utils
    {
        /// <summary>
        /// Displays a message box containing info message.
        /// </summary>
        /// <param name="message">Message to display.</param>
        public static void ShowMessage(string message)
        {
            MessageBox.Show(message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Displays a message box containing error message.
        /// </summary>
        /// <param name="message">Error message to display.</param>
        public static void ShowWinFormError(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        /// <summary>
        /// Displays friendly error message generated from an exception.
        /// </summary>
        /// <param name="e">Exception to display.</param>
        public static void ShowWinFormError(Exception e)
        {
            // A null exception shows "N/A" instead of failing.
            ShowWinFormError((e == null ? "N/A" : e.Message));
        }

        /// <summary>
        /// Writes specified file to system location, based on file id and internal version.
        /// </summary>
        /// <param name="fileId">File Id.</param>
        /// <param name="version">File internal version.</param>
        /// <param name="connectionString">Connection string to database.</param>
        /// <param name="fileName">Initial file name to suggest.</param>
        public static void SaveRequestedFile(Guid fileId, int version, string connectionString, string fileName)
        {
            // The database is read before the dialog opens, so a missing version or stream returns
            // silently and no dialog is shown.
            var contentEntity = ContentDbManager.GetItemContent(connectionString, fileId, version);

            if (contentEntity == null || contentEntity.Content == null)
                return;

            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.OverwritePrompt = true;
                sfd.CheckPathExists = true;
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                sfd.Title = "Choose save location for extracted file...";
                sfd.FileName = fileName;
                sfd.SupportMultiDottedExtensions = true;
            
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // Writes the whole content in one call; the dialog has already asked before
                    // overwriting an existing file.
                    System.IO.File.WriteAllBytes(sfd.FileName, contentEntity.Content);
                }
            }
        }

        /// <summary>
        /// Only checks that a connection opens; the database version is not checked here.
        /// </summary>
        public static bool ValidateConnectionString(string connectionString)
        {
            try
            {
                using (System.Data.SqlClient.SqlConnection c = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    c.Open();
                    c.Close();
                    ConnectionManager.ConnectionValid = true;
                    return true;
                }
            }
            catch
            {
                ConnectionManager.ConnectionValid = false;
                return false;
            }
        }
    }
}

/*
 * Wraps MessageBox for info and error messages and runs the file save flow. That flow fetches one
 * stored file version through ContentDbManager, using the connection chosen in ConnectionManager,
 * and then writes the bytes wherever the user picks.
 */
using SPDbFileExtractor.Entities;
using System;
using System.IO;
using System.Windows.Forms;

namespace SPDbFileExtractor.Code
{
    internal static class Utils
    {
        internal static void ShowMessage(string message)
        {
            MessageBox.Show(message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        internal static void ShowError(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static void ShowError(Exception e)
        {
            // A null exception shows N/A instead of throwing.
            ShowError((e != null) ? e.Message : "N/A");
        }

        /// <summary>
        /// Content is fetched before the dialog opens. When no stream matches, or it holds no
        /// content, the method returns without any prompt or message. Database exceptions are not caught here.
        /// </summary>
        internal static void SaveRequestedFile(Guid fileId, int version)
        {
            // Needs an earlier successful SetupConnection; while ConnectionString is still null,
            // GetItemContent throws ArgumentNullException. version is matched as an
            // InternalVersion.
            FileContent fileContent = ContentDbManager.GetItemContent(ConnectionManager.ConnectionString, fileId, version);

            // An empty but non-null byte array passes this check and is written as a zero-length
            // file.
            if (fileContent == null || fileContent.Content == null)
                return;

            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                // Asks before replacing an existing file, since WriteAllBytes below overwrites
                // without asking.
                saveDialog.OverwritePrompt = true;
                saveDialog.CheckPathExists = true;
                saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                saveDialog.Title = "Choose save location for extracted file...";

                if(saveDialog.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllBytes(saveDialog.FileName, fileContent.Content);
                }
            }
        }
    }
}

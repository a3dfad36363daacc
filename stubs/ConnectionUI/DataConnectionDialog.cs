// Stand-in for Microsoft's Data Connection Dialog (Microsoft.Data.ConnectionUI), which no package
// registry serves. A plain form that asks for a SQL Server connection; only the members that the
// project calls are here.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    public enum DataConnectionDialogContext
    {
    }

    public class DataSource
    {
        public static readonly DataSource SqlDataSource = new DataSource();
    }

    public class DataConnectionDialog : Form
    {
        private readonly TextBox tbServer = new TextBox();
        private readonly TextBox tbUser = new TextBox();
        private readonly TextBox tbPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox tbDatabase = new TextBox();
        /// <summary>
        /// The dialog never reads this list and always asks for a SQL Server login, whereas the
        /// library's dialog lets the user pick among the data sources added to it.
        /// </summary>
        private readonly List<DataSource> dataSources = new List<DataSource>();
        private string connectionString;

        public DataConnectionDialog()
        {
            Text = "Connection Properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 170);

            AddField("Server name", tbServer, 10);
            AddField("User name", tbUser, 40);
            AddField("Password", tbPassword, 70);
            AddField("Database name", tbDatabase, 100);

            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(190, 135) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(275, 135) };
            btnOk.Click += btnOk_Click;
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public ICollection<DataSource> DataSources
        {
            get { return dataSources; }
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        public static DialogResult Show(DataConnectionDialog dialog)
        {
            return dialog.ShowDialog();
        }

        private void AddField(string label, TextBox textBox, int top)
        {
            Controls.Add(new Label { Text = label, Location = new System.Drawing.Point(10, top + 3), AutoSize = true });
            textBox.Location = new System.Drawing.Point(110, top);
            textBox.Width = 240;
            Controls.Add(textBox);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = tbServer.Text.Trim();
            builder.UserID = tbUser.Text;
            // Only SQL Server authentication is offered here, with no Windows authentication
            // choice as in the library's dialog.
            builder.Password = tbPassword.Text;
            // Without a database name the string names only the server, as the real dialog allows.
            if (tbDatabase.Text.Trim().Length > 0)
                builder.InitialCatalog = tbDatabase.Text.Trim();
            connectionString = builder.ConnectionString;
        }
    }
}

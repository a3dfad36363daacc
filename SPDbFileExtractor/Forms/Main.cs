/*
 * Drives a cascading picker over a SharePoint content database. A connection is set up first; then
 * sites, webs, lists and items are loaded each time their drop-down opens, and each query is keyed
 * by the selection one level up. Opening a drop-down clears its own level and every level below
 * before rebinding, so a lower combo never keeps rows from an old parent. Choosing an item fills
 * the version grid, whose button column saves that version using the hidden fileId and
 * internalVersion cells. Every query reads ConnectionManager.ConnectionString, and exceptions are
 * caught and passed to Utils.ShowWinFormError instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SPDbFileExtractor.Framework.Code;
using SPDbFileExtractor.Framework.Entities;

namespace SPDbFileExtractor.Forms
{
	public sealed partial class Main : Form
	{
		public Main()
		{
			InitializeComponent();
		}

		#region Form controls events

		private void btnBrowseConn_Click(object sender, EventArgs e)
		{
			BrowseForConnection();
		}

		/// <summary>
		/// Browses for connection to the SharePoint Content Database.
		/// </summary>
		private void BrowseForConnection()
		{
			// The connection string is read back only after SetupConnection returns; the text box
			// is read-only, so this is the only way its text changes.
			ConnectionManager.SetupConnection();
			tbConnectionString.Text = ConnectionManager.ConnectionString;
		}

		/// <summary>
		/// Binds collection to <see cref="comboSites"/> control.
		/// </summary>
		private void BindSites()
		{
			// Each Bind method returns quietly without a valid connection, leaving its combo empty
			// because the drop-down handler has already reset it.
			if (!ConnectionManager.ConnectionValid) return;

			try
			{
				// Get collection of site objects
				List<Site> sites = ContentDbManager.GetSites(ConnectionManager.ConnectionString);
				
				// Bind collection to a sites control
				comboSites.DataSource = sites;
				comboSites.Refresh();
			}
			catch (Exception ex)
			{
				Utils.ShowWinFormError("Error while binding sites: " + ex.Message);
			}
		}

		/// <summary>
		/// Binds collection to <see cref="comboWebs"/> control.
		/// </summary>
		private void BindWebs()
		{
			if (!ConnectionManager.ConnectionValid) return;
			// Webs are fetched by the SiteId of the selected site, so nothing is queried until a
			// site is chosen.
			if (comboSites.SelectedItem == null) return;

			try
			{
				// Get collection of web objects
				List<Web> webs = ContentDbManager.GetWebs(ConnectionManager.ConnectionString, ((Site)comboSites.SelectedItem).SiteId);
				
				// Bind collection to a webs control
				comboWebs.DataSource = webs;
				comboWebs.Refresh();
			}
			catch (Exception ex)
			{
				Utils.ShowWinFormError("Error while binding webs: " + ex.Message);
			}
		}

		/// <summary>
		/// Binds collection to <see cref="comboLists"/> control.
		/// </summary>
		private void BindLists()
		{
			if (!ConnectionManager.ConnectionValid) return;
			// The site check is only a guard; the query itself takes just the selected web's
			// WebId.
			if (comboSites.SelectedItem == null) return;
			if (comboWebs.SelectedItem == null) return;

			try
			{
				// Get collection of list objects
				List<List> lists = ContentDbManager.GetLists(ConnectionManager.ConnectionString, ((Web)comboWebs.SelectedItem).WebId);
				
				// Bind collection to a lists control
				comboLists.DataSource = lists;
				comboLists.Refresh();
			}
			catch (Exception ex)
			{
				Utils.ShowWinFormError("Error while binding lists: " + ex.Message);
			}
		}

		private void comboSites_DropDown(object sender, EventArgs e)
		{
			// Opening the site list resets all five levels, because every lower selection depends
			// on the chosen site.
			ResetAllSelections();
			BindSites();
		}

		private void comboWebs_DropDown(object sender, EventArgs e)
		{
			ResetWebSelection();
			ResetListSelection();
			ResetListItemSelection();
			ResetListItemVersionSelection();
			BindWebs();
		}

		private void comboLists_DropDown(object sender, EventArgs e)
		{
			ResetListSelection();
			ResetListItemSelection();
			ResetListItemVersionSelection();
			BindLists();
		}

		#endregion

		#region Selection processing

		private void ResetAllSelections()
		{
			ResetSiteSelection();
			ResetWebSelection();
			ResetListSelection();
			ResetListItemSelection();
			ResetListItemVersionSelection();
		}

		private void ResetSiteSelection()
		{
			comboSites.ResetBindings();
			// Binding an empty list clears the entries and leaves SelectedItem null, which is
			// exactly what the Bind guards test.
			comboSites.DataSource = new List<object>();
		}

		private void ResetWebSelection()
		{
			comboWebs.ResetBindings();
			comboWebs.DataSource = new List<object>();
		}

		private void ResetListSelection()
		{
			comboLists.ResetBindings();
			comboLists.DataSource = new List<object>();
		}

		private void ResetListItemSelection()
		{
			comboItems.ResetBindings();
			comboItems.DataSource = new List<object>();
		}

		private void ResetListItemVersionSelection()
		{
			// The grid's rows are added by hand rather than data-bound, so they have to be cleared
			// directly.
			gvVersions.Rows.Clear();
		}

		private void comboItems_DropDown(object sender, EventArgs e)
		{
			ResetListItemSelection();
			ResetListItemVersionSelection();
			BindItems();
		}

		/// <summary>
		/// Binds collection to <see cref="comboItems"/> control.
		/// </summary>
		private void BindItems()
		{
			if (!ConnectionManager.ConnectionValid) return;
			if (comboSites.SelectedItem == null) return;
			if (comboWebs.SelectedItem == null) return;
			// Only the list's ListId is passed to GetItems; the two trailing arguments are null
			// here.
			if (comboLists.SelectedItem == null) return;

			try
			{
				// Get collection of list item objects
				List<ListItem> items = ContentDbManager.GetItems(ConnectionManager.ConnectionString, ((List)comboLists.SelectedItem).ListId, null, null);
				
				// Bind collection to an items control
				comboItems.DataSource = items;
				comboItems.Refresh();
			}
			catch (Exception ex)
			{
				Utils.ShowWinFormError("Error while binding items: " + ex.Message);
			}
		}

		#endregion

		private void comboItems_SelectedIndexChanged(object sender, EventArgs e)
		{
			// This may also fire when comboItems is reset or rebound; the guards in
			// BindItemVersions return early when no item is selected.
			BindItemVersions();
		}

		/// <summary>
		/// Binds collection to <see cref="gvVersions"/> control.
		/// </summary>
		private void BindItemVersions()
		{
			if (!ConnectionManager.ConnectionValid) return;
			if (comboSites.SelectedItem == null) return;
			if (comboWebs.SelectedItem == null) return;
			if (comboLists.SelectedItem == null) return;
			if (comboItems.SelectedItem == null) return;

			try
			{
				// Clearing inside the try means a failed query leaves an empty grid rather than
				// the previous item's versions.
				gvVersions.Rows.Clear();

				// Get collection of file version objects
				List<FileVersion> versions = ContentDbManager.GetItemVersions(ConnectionManager.ConnectionString, ((ListItem)comboItems.SelectedItem).FileId);

				// Display all fetched versions
				foreach (FileVersion version in versions)
				{
					// Rows.Add() with no arguments returns the new row's index; cells are then
					// filled by column Name, so these names must match the designer's column
					// names.
					int index = gvVersions.Rows.Add();
					DataGridViewRow row = gvVersions.Rows[index];
					row.Cells["versionNumber"].Value = version.ETagVersion;
					row.Cells["created"].Value = version.Created;
					row.Cells["author"].Value = version.CreatedBy;
					row.Cells["size"].Value = version.Size;
					row.Cells["download"].Value = "Save as...";
					row.Cells["internalVersion"].Value = version.InternalVersion;
					row.Cells["fileId"].Value = version.FileId;
				}
			}
			catch (Exception ex)
			{
				Utils.ShowWinFormError("Error while binding versions: " + ex.Message);
			}
		}

		private void gvVersions_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Only the "download" button column saves; RowIndex is -1 for header clicks.
			if (e.ColumnIndex == download.Index && e.RowIndex >= 0)
			{
				try
				{
					DataGridViewRow gridRow = gvVersions.Rows[e.RowIndex];
					object fileId = gridRow.Cells["fileId"].Value;
					object internalVersion = gridRow.Cells["internalVersion"].Value;
					// fileId is turned into a Guid through its string form, and internalVersion is
					// unboxed with a cast, so the cell must hold an int. The file name comes from
					// the selected item, not from the clicked row.
					Utils.SaveRequestedFile(new Guid(fileId.ToString()), (int)internalVersion, ConnectionManager.ConnectionString, ((ListItem)comboItems.SelectedItem).FileName);
				}
				catch (Exception ex)
				{
					Utils.ShowWinFormError("Error while saving the file: " + ex.Message);
				}
			}
		}
	}
}

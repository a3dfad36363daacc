/*
 * Turns rows of a DataTable into Web objects with ids for the web, its site and optional parent,
 * plus URL, title and creation details. Rows are read by column name, and a null or empty table
 * gives an empty list. ToString gives a display label for the web.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace SPDbFileExtractor.Framework.Entities
{
  public class Web
  {
    #region Properties

    public Guid WebId { get; set; }
    public Guid SiteId { get; set; }
    public string FullUrl { get; set; }
    public Guid? ParentWebId { get; set; }
    public string Title { get; set; }
    public DateTime Created { get; set; }
    public string CreatedBy { get; set; }

    #endregion

    public override string ToString()
    {
      // A null, empty or whitespace title falls back to the web id; otherwise the title is
      // trimmed, so "  Team " shows as "Team".
      return string.IsNullOrWhiteSpace(this.Title) ? this.WebId.ToString() : this.Title.Trim();
    }

    public static List<Web> GetCollectionFromTable(DataTable table)
    {
      if (table == null || table.Rows.Count == 0)
        return new List<Web>();

      List<Web> result = new List<Web>();
      foreach (DataRow row in table.Rows)
      {
        Web item = new Web();
        item.Created = (DateTime)row["Created"];
        item.CreatedBy = row["CreatedBy"] as string;
        item.FullUrl = row["FullUrl"] as string;
        // A DBNull parent becomes a null Guid? instead of throwing, unlike the required id columns
        // parsed below.
        item.ParentWebId = row["ParentWebId"] != DBNull.Value ? new Guid(row["ParentWebId"].ToString()) : new Guid?();
        item.SiteId = new Guid(row["SiteId"].ToString());
        item.Title = row["Title"] as string;
        item.WebId = new Guid(row["WebId"].ToString());
        result.Add(item);
      }
      return result;
    }
  }
}

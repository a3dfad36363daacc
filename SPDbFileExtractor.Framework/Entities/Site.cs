/*
 * Turns rows of a DataTable into Site objects holding a site's id, URLs, portal details, host
 * header, owner and creation time. Columns are read by name, and a null or empty table gives an
 * empty list.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace SPDbFileExtractor.Framework.Entities
{
  public class Site
  {
    #region Properties

    public Guid SiteId { get; set; }
    public string FullUrl { get; set; }
    public DateTime Created { get; set; }
    public string PortalName { get; set; }
    public string PortalUrl { get; set; }
    public string HostHeader { get; set; }
    public string Owner { get; set; }

    #endregion

    public override string ToString()
    {
      // Only the site id is shown, in the Guid's default hyphenated format, so two sites with the
      // same URL still print differently.
      return string.Format("{0}", SiteId);
    }

    public static List<Site> GetCollectionFromTable(DataTable table)
    {
      if (table == null || table.Rows.Count == 0)
        return new List<Site>();

      List<Site> result = new List<Site>();
      foreach (DataRow row in table.Rows)
      {
        Site item = new Site();
        // A DBNull in Created makes this cast throw, whereas the string columns below simply
        // become null.
        item.Created = (DateTime)row["Created"];
        item.FullUrl = row["FullUrl"] as string;
        item.HostHeader = row["HostHeader"] as string;
        item.Owner = row["Owner"] as string;
        item.PortalName = row["PortalName"] as string;
        item.PortalUrl = row["PortalUrl"] as string;
        // Parsing via ToString accepts a Guid or string column but throws FormatException on
        // DBNull.
        item.SiteId = new Guid(row["SiteId"].ToString());
        result.Add(item);
      }
      return result;
    }
  }
}

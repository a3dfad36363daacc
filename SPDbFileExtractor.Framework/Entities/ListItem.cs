/*
 * Turns rows of a DataTable into ListItem objects, each describing one stored file by its file,
 * web and site ids, directory and name, size, version counters and creation details.
 * GetCollectionFromTable reads every column by name, so the table must have all eleven columns
 * listed there. ToString builds a path from the directory and file name.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace SPDbFileExtractor.Framework.Entities
{
  public class ListItem
  {
    #region Properties

    public Guid FileId { get; set; }
    public Guid WebId { get; set; }
    public Guid SiteId { get; set; }
    public string DirName { get; set; }
    public string FileName { get; set; }
    public int Size { get; set; }
    public int UIVersion { get; set; }
    public int InternalVersion { get; set; }
    public int ETagVersion { get; set; }
    public DateTime Created { get; set; }
    public string CreatedBy { get; set; }

    #endregion

    public override string ToString()
    {
      // If either part is null there is no path to build, so an empty string is returned; for
      // example "Docs/sub" and "a.txt" give "Docs/sub/a.txt".
      if (this.DirName == null || this.FileName == null)
        return string.Empty;
      return string.Format("{0}/{1}", this.DirName, this.FileName);
    }

    public static List<ListItem> GetCollectionFromTable(DataTable table)
    {
      // A null or empty table yields a new empty list rather than null, so callers can always
      // iterate the result.
      if (table == null || table.Rows.Count == 0)
        return new List<ListItem>();

      List<ListItem> result = new List<ListItem>();
      foreach (DataRow row in table.Rows)
      {
        ListItem item = new ListItem();
        // Value-type columns are unboxed with direct casts, so a DBNull or differently typed value
        // throws, while the "as string" reads turn DBNull into null.
        item.Created = (DateTime)row["Created"];
        item.CreatedBy = row["CreatedBy"] as string;
        item.DirName = row["DirName"] as string;
        item.ETagVersion = (int)row["ETagVersion"];
        // The Guid is parsed from the value's string form, which accepts either a Guid or a string
        // column; DBNull gives an empty string and a FormatException.
        item.FileId = new Guid(row["FileId"].ToString());
        item.FileName = row["FileName"] as string;
        item.InternalVersion = (int)row["InternalVersion"];
        item.SiteId = new Guid(row["SiteId"].ToString());
        item.Size = (int)row["Size"];
        item.UIVersion = (int)row["UIVersion"];
        item.WebId = new Guid(row["WebId"].ToString());
        result.Add(item);
      }
      return result;
    }
  }
}

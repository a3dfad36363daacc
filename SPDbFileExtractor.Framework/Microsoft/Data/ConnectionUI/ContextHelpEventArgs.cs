/*
 * Carries help-request event data, extending HelpEventArgs with the dialog context in which help
 * was requested, read-only after construction.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
  public class ContextHelpEventArgs : HelpEventArgs
  {
    private DataConnectionDialogContext _context;

    public ContextHelpEventArgs(DataConnectionDialogContext context, Point mousePos)
      : base(mousePos)
    {
      this._context = context;
    }

    public DataConnectionDialogContext Context
    {
      get { return this._context; }
    }
  }
}

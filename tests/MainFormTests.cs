/*
 * Builds the main form and checks that its title, icon, the background image of gbContent, the
 * connection button's text and the seven columns of gvVersions are set once it is constructed;
 * gbContent is looked up among the form's direct children only.
 */
using System.Linq;
using System.Windows.Forms;
using SPDbFileExtractor.Forms;
using Xunit;

namespace SPDbFileExtractor.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void MainFormBuildsWithItsResources()
        {
            using (Main form = new Main())
            {
                Assert.Equal("SharePoint Database File Extractor", form.Text);
                Assert.NotNull(form.Icon);
                Control content = form.Controls.Find("gbContent", false).Single();
                Assert.NotNull(content.BackgroundImage);
                Assert.Equal(" Connection wizard...", form.Controls.Find("btnBrowseConn", true).Single().Text);
                Assert.Equal(7, ((DataGridView)form.Controls.Find("gvVersions", true).Single()).Columns.Count);
            }
        }
    }
}

/*
 * Opens the par file viewer from the main window's menu and passes two files to its drop handler,
 * a parameter XML and a small par file written to the temp folder, checking the grid each one
 * fills.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TeldaVik.Tests
{
    public class ViewerTests
    {
        [Fact]
        public void Viewer_from_the_menu_lists_a_dropped_xml_and_a_par_file()
        {
            Form1 form = Ui.Start();
            Form viewer = null;
            try
            {
                Ui.Menu(form, "parFileViewerToolStripMenuItem").PerformClick();
                Ui.Pump(100);
                viewer = Application.OpenForms.OfType<ParFileViewer>().Single();
                DataGridView grid = Ui.Get<DataGridView>(viewer, "parView");

                string xml = Path.Combine(Device.Root, "src", "fu252_clean.xml");
                Ui.Drop(viewer, "ParFileViewer_DragDrop", xml);
                // The expected row count comes from the XML itself, one row per ParameterItem
                // element.
                int items = System.Xml.Linq.XDocument.Load(xml).Descendants("ParameterItem").Count();
                Assert.Equal(items, grid.Rows.Count);
                Assert.Equal(6, grid.Columns.Count);
                Assert.Equal("Direction", grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).First(n => n == "Direction"));

                string par = Path.Combine(Path.GetTempPath(), "tv_viewer.par");
                // The expected result is that the header line sets textBox1 to "puter", only the
                // second line becomes a row with its 12 moved first, and the third line is
                // skipped.
                File.WriteAllLines(par, new[] { "Parameter file of the flow computer,x", "Flow,12,3.5,0,10,x", "a line, that, is skipped" });
                Ui.Drop(viewer, "ParFileViewer_DragDrop", par);
                Assert.Equal(5, grid.Columns.Count);
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal(new object[] { "12", "Flow", "3.5", "0", "10" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                Assert.Equal("puter", Ui.Get<TextBox>(viewer, "textBox1").Text);
                // FileShare.None makes this open throw while the viewer still holds the par file.
                using (File.Open(par, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }   // the viewer no longer holds the file
            }
            finally
            {
                viewer?.Close();
                form.Close();
            }
        }
    }
}

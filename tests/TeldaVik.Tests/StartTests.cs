/*
 * Starts the main window as a user would and checks its opening state: the form is shown, the
 * linearisation tab is kept out of the tab control, there are at least three tabs, the button
 * reads Connect, the applySettings menu item is disabled, and *CUSTOM* is a meter choice.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TeldaVik.Tests
{
    public class StartTests
    {
        [Fact]
        public void Main_window_opens_with_tabs_menus_and_meters()
        {
            Form1 form = Ui.Start();
            try
            {
                Assert.True(form.Visible);
                TabControl tabs = Ui.Get<TabControl>(form, "tabView");
                // the point tables stay hidden while linearisation is off
                Assert.DoesNotContain(Ui.Get<TabPage>(form, "tab_lin"), tabs.TabPages.Cast<TabPage>());
                Assert.True(tabs.TabPages.Count >= 3);
                Assert.Equal("Connect", Ui.Get<Button>(form, "connect_Btn").Text);
                Assert.False(Ui.Menu(form, "applySettingsToolStripMenuItem").Enabled);
                Assert.Contains("*CUSTOM*", Ui.Get<ComboBox>(form, "fmSelect").Items.Cast<string>());
            }
            finally
            {
                // Closed in finally so that a failed assertion still leaves no window open for the
                // next test.
                form.Close();
            }
        }
    }
}

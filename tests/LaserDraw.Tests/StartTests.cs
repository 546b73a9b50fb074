/*
 * Checks that the main window starts with no ini file, shows its five tabs and default values, and
 * that IniFile reads a key only from the section asked for.
 */
using System.Windows.Forms;
using Xunit;

namespace LaserDraw.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowLoadsWithoutIniAndShowsTheFiveTabs()
        {
            // Reading Ui.IniPath runs Ui's static constructor, which deletes the ini before the
            // form loads.
            Assert.False(System.IO.File.Exists(Ui.IniPath));
            TabControl tabs = Ui.Get<TabControl>("tabControl1");
            string[] names = Ui.Do(() =>
            {
                string[] r = new string[tabs.TabPages.Count];
                for (int i = 0; i < r.Length; i++) r[i] = tabs.TabPages[i].Text;
                return r;
            });
            Assert.Equal(new[] { "画像", "文字", "図形", "パス", "通信" }, names);
            // FormMein_Load ran and filled the defaults it reads when the key is missing.
            Assert.Equal("0.5", Ui.Text("textBoxPitX"));
            Assert.Equal("255", Ui.Text("textBoxPowerCode2"));
            Assert.False(Ui.Do(() => Ui.Get<Button>("buttonNcSave").Enabled));
            // TakeMessages pumps pending events first, so a message box opened during load would
            // show up here.
            Assert.Empty(Ui.TakeMessages());
        }

        [Fact]
        public void IniEntryMissingFromItsSectionGivesTheDefaultNotAnotherSectionsValue()
        {
            string path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllLines(path, new[] { "[Moji]", "CR=10", "[Image]", "SizeX=150" });
            IniFile ini = new IniFile();
            Assert.True(ini.fileOpen(path));
            // The file is gone before the reads, so they must use what fileOpen loaded.
            System.IO.File.Delete(path);
            // SizeX exists only under [Image], so under [Moji] the default must come back.
            Assert.Equal("100", ini.ReadString("Moji", "SizeX", "100"));
            Assert.Equal(150, ini.ReadInt("Image", "SizeX", 100));
        }
    }
}

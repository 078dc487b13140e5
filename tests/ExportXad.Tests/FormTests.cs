/*
 * UI tests on the main form: the major column is filled at start; choosing folders fills both text
 * boxes, saves both paths in the user registry, and lists each drawing checked with its parsed
 * fields; picking another major in a row reloads its type list and reselects the type from the
 * file name.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Braletor.XadForms.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartLoadsMajors()
        {
            using (FormDriver driver = new FormDriver())
            {
                DataGridViewComboBoxColumn column = (DataGridViewComboBoxColumn)driver.Grid.Columns["FileMajor"];
                // Both the five majors and their order are fixed expectations.
                Assert.Equal(new[] { "建筑", "结构", "给排水", "暖通", "电气" }, column.Items.Cast<string>());
            }
        }

        [Fact]
        public void ChosenFoldersAreListedCheckedAndRemembered()
        {
            string input = TestFiles.NewFolder();
            string output = TestFiles.NewFolder();
            TestFiles.Drawing(input, "建施-一层平面图");
            TestFiles.Drawing(input, "结施-二层平面配筋图", false);
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseFolders(input, output);

                Assert.Equal(input, driver.Find<TextBox>("txt_input").Text);
                Assert.Equal(output, driver.Find<TextBox>("txt_output").Text);
                // FormDriver deleted these values just before OK, so finding them again shows the
                // form saved the chosen folders.
                Assert.Equal(input, Application.UserAppDataRegistry.GetValue("InputPath"));
                Assert.Equal(output, Application.UserAppDataRegistry.GetValue("OutPutPath"));
                string[][] rows = driver.Grid.Rows.Cast<DataGridViewRow>()
                    .Select(r => new[] { "OrderIndex", "PdfState", "FileMajor", "FileType", "FileFloor" }.Select(c => (string)r.Cells[c].Value).ToArray()).ToArray();
                Assert.Equal(new[] { "1", "有", "建筑", "平面图", "一层" }, rows[0]);
                Assert.Equal(new[] { "2", "无", "结构", "平面配筋图", "二层" }, rows[1]);
                // The first column is the check box; its EditedFormattedValue must be true for
                // every row, so all drawings start selected.
                Assert.All(driver.Grid.Rows.Cast<DataGridViewRow>(), r => Assert.True((bool)r.Cells[0].EditedFormattedValue));
            }
        }

        [Fact]
        public void ChangingMajorReloadsTypesAndPicksOneFromName()
        {
            string input = TestFiles.NewFolder();
            TestFiles.Drawing(input, "建施-三层平面配筋图");
            using (FormDriver driver = new FormDriver())
            {
                // One folder serves as both input and output here because nothing is converted.
                driver.ChooseFolders(input, input);
                DataGridViewRow row = driver.Grid.Rows[0];
                // Making the cell current and starting an edit creates the combo box editing
                // control, so the pick below reaches the form the way a user's choice would.
                driver.Grid.CurrentCell = row.Cells["FileMajor"];
                driver.Grid.BeginEdit(true);
                ((ComboBox)driver.Grid.EditingControl).SelectedItem = "结构";

                DataGridViewComboBoxCell type = (DataGridViewComboBoxCell)row.Cells["FileType"];
                Assert.Equal(new[] { "结构平面图", "平面配筋图", "大样图", "其他" }, type.Items.Cast<string>());
                // Under 结构 the name's 平面配筋图 matches one of the new types and is selected.
                Assert.Equal("平面配筋图", type.Value);
            }
        }
    }
}

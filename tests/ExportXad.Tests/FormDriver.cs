/*
 * Drives XadConvertForm as a user would. A 200 ms timer presses the accept button of any other
 * open form, so folder dialogs opened by the form's buttons close at once, and ChooseFolder first
 * stores the wanted folder in the user registry. Convert clicks the convert button and pumps
 * messages until every row has a final status or 60 seconds pass.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Braletor.XadForms.Tests
{
    /// <summary>
    /// 像用户一样操作Main创建的主窗口；打开的目录对话框由计时器按“OK”，按之前清掉记住的这个目录
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        public readonly XadConvertForm Form = new XadConvertForm();
        /// <summary>
        /// This Timer ticks on the UI thread only while messages are pumped, which happens inside a
        /// modal dialog's loop and in Application.DoEvents.
        /// </summary>
        private readonly Timer accept = new Timer { Interval = 200 };
        private string rememberedKey = "InputPath";

        public FormDriver()
        {
            accept.Tick += (sender, e) =>
            {
                // ToList copies the forms first, because clicking OK closes a dialog and changes
                // Application.OpenForms during the loop.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.AcceptButton != null).ToList())
                {
                    // Deletes the value for the folder being chosen just before OK; FormTests then
                    // expect the form itself to have written it back.
                    Application.UserAppDataRegistry.DeleteValue(rememberedKey, false);
                    dialog.AcceptButton.PerformClick();
                }
            };
            accept.Start();
            Form.Show();
            // Processes the messages that Show queued before tests touch the controls.
            Application.DoEvents();
        }

        public DataGridView Grid
        {
            get { return Find<DataGridView>("dgv_Files"); }
        }

        public T Find<T>(string name) where T : Control
        {
            // Searches nested controls too; a name that is not found throws
            // IndexOutOfRangeException.
            return (T)Form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// 在对话框中选择输入目录和输出目录（对话框从记住的目录打开）
        /// </summary>
        public void ChooseFolders(string input, string output)
        {
            ChooseFolder("InputPath", input, "btn_inputdir");
            ChooseFolder("OutPutPath", output, "btn_outputdir");
        }

        private void ChooseFolder(string key, string folder, string button)
        {
            // Set before the click, because the modal dialog and the timer tick run inside
            // PerformClick and the tick reads this key.
            rememberedKey = key;
            Application.UserAppDataRegistry.SetValue(key, folder);
            Find<Button>(button).PerformClick();
        }

        /// <summary>
        /// 按“转换”（上传未完成时界面不可操作），等到每一行都有了最终状态，返回各行状态
        /// </summary>
        public string[] Convert()
        {
            Find<Button>("btn_trans").PerformClick();
            // Right after the click, either the button is disabled or no row is still 转换中; an
            // enabled button during an upload fails here.
            Assert.False(Find<Button>("btn_trans").Enabled && Grid.Rows.Cast<DataGridViewRow>().Any(r => "转换中".Equals(r.Cells["ConvertStatus"].Value)), "上传未完成时界面已可操作");
            Stopwatch watch = Stopwatch.StartNew();
            string[] statuses;
            do
            {
                Application.DoEvents();
                // Convert.ToString turns a null cell into "", which the loop treats as not yet
                // final.
                statuses = Grid.Rows.Cast<DataGridViewRow>().Select(r => System.Convert.ToString(r.Cells["ConvertStatus"].Value)).ToArray();
            }
            while (statuses.Any(s => s == "" || s == "转换中") && watch.Elapsed.TotalSeconds < 60);
            return statuses;
        }

        public void Dispose()
        {
            // Stopping the timer first keeps it from clicking while the form closes.
            accept.Stop();
            Form.Close();
            Form.Dispose();
        }
    }
}

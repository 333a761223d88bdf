/*
 * Drives the install-folder dialog through its real message loop and checks what it shows and
 * hands back. Each test builds an InsFolderForm and lets Run show it modally and feed it scripted
 * actions. Values are recorded inside those actions while the dialog is still up, then asserted
 * after ShowDialog returns. The cases cover default folder and options, a preset folder that locks
 * editing, browsing and cancelling, closing without OK, the rooted-path check on OK, and texts per
 * UI language.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeskController
{
    public class InsFolderFormTests
    {
        /// <summary>
        /// Shows the dialog and takes one step a timer tick, as a user would, each posted so that a
        /// step that opens the folder browser leaves the timer running; once the steps are done it
        /// closes the dialog, should it still be open.
        /// </summary>
        static DialogResult Run(InsFolderForm form, params Action[] steps)
        {
            // Index of the next step; only the tick handler advances it, one step per tick.
            int next = 0;
            // A Windows Forms timer ticks on the UI thread, so its ticks are handled by whichever
            // modal loop is running, including the folder browser's.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer()) {
                timer.Interval = 100;
                timer.Tick += (s, e) => {
                    if (next < steps.Length) {
                        // BeginInvoke lets the tick handler return at once. With the 100 ms
                        // interval and three steps, ticks one to three post the steps and the
                        // fourth closes the dialog.
                        form.BeginInvoke(steps[next++]);
                    }
                    else {
                        // Closing without pressing OK makes ShowDialog return Cancel, as the
                        // typed-folder test asserts.
                        form.Close();
                    }
                };
                // Starting on Load means no tick fires before the form has a handle, which
                // BeginInvoke needs.
                form.Load += (s, e) => timer.Start();
                return form.ShowDialog();
            }
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Looks only among the form's direct controls by Name; a missing name gives null here
            // and fails later on member access.
            return (T)form.Controls[name];
        }

        /// <summary>
        /// The folder box's text and whether it and "..." are enabled.
        /// </summary>
        static string Shown(Form form)
        {
            TextBox text = Find<TextBox>(form, "txtFolder");
            return text.Text + " " + text.Enabled + " " + Find<Button>(form, "btnFolder").Enabled;
        }

        /// <summary>
        /// The four options as the caller reads them back.
        /// </summary>
        static string Options(InsFolderForm form)
        {
            return form.InstallDriver + " " + form.StartMenu + " " + form.Desktop + " " + form.StartUp;
        }

        static string WithSubfolder(Environment.SpecialFolder folder)
        {
            // For example, a ProgramFiles path of C:\Program Files becomes C:\Program
            // Files\DeskController10\. TrimEnd prevents a doubled separator when the folder path
            // already ends in one.
            return Environment.GetFolderPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "DeskController10\\";
        }

        [Fact]
        public void NoPresetOpensEditableOnProgramFilesWithDefaultOptions()
        {
            InsFolderForm form = new InsFolderForm();
            string shown = null;
            // The folder box is read while the dialog is open, after Load has filled it.
            Run(form, () => shown = Shown(form));

            Assert.Equal(WithSubfolder(Environment.SpecialFolder.ProgramFiles) + " True True", shown);
            // The order is InstallDriver, StartMenu, Desktop, StartUp; only StartUp starts
            // unchecked.
            Assert.Equal("True True True False", Options(form));
        }

        [Fact]
        public void PresetFolderIsShownAsIsAndLocked()
        {
            InsFolderForm form = new InsFolderForm();
            form.Folder = @"D:\Tools\Desk";
            string shown = null;
            Run(form, () => shown = Shown(form));

            // A preset folder is shown without the subfolder appended, and both the box and "..."
            // are disabled.
            Assert.Equal(@"D:\Tools\Desk False False", shown);
            Assert.Equal(@"D:\Tools\Desk", form.Folder);
        }

        [Fact]
        public void BrowseFillsChosenFolderPlusSubfolderAndCancelKeepsIt()
        {
            InsFolderForm form = new InsFolderForm();
            string chosen = null, afterCancel = null;
            Run(form,
                () => Find<Button>(form, "btnFolder").PerformClick(),
                () => {
                    // The browser's tree starts at Desktop, whose first child is the home folder.
                    Form browser = Application.OpenForms[Application.OpenForms.Count - 1];
                    // The browser is taken to be the last open form; only its direct children are
                    // searched for the tree.
                    foreach (Control control in browser.Controls) {
                        TreeView tree = control as TreeView;
                        if (tree != null) {
                            tree.Nodes[0].Expand();
                            tree.SelectedNode = tree.Nodes[0].Nodes[0];
                        }
                    }
                    // AcceptButton plays the browser's OK, so the chosen folder flows back into
                    // the folder box.
                    browser.AcceptButton.PerformClick();
                },
                () => chosen = Find<TextBox>(form, "txtFolder").Text,
                () => Find<Button>(form, "btnFolder").PerformClick(),
                () => Application.OpenForms[Application.OpenForms.Count - 1].CancelButton.PerformClick(),
                () => afterCancel = Find<TextBox>(form, "txtFolder").Text);

            // The picked home folder comes back with the subfolder appended, just as the default
            // does.
            Assert.Equal(WithSubfolder(Environment.SpecialFolder.Personal), chosen);
            // Cancelling the browser leaves the earlier choice in the box.
            Assert.Equal(chosen, afterCancel);
        }

        [Fact]
        public void CloseWithoutOkReturnsTypedFolderAndOptions()
        {
            InsFolderForm form = new InsFolderForm();
            DialogResult result = Run(form, () => {
                Find<TextBox>(form, "txtFolder").Text = "typed";
                Find<CheckBox>(form, "chkDriver").Checked = false;
                Find<CheckBox>(form, "chkDesktop").Checked = false;
                Find<CheckBox>(form, "chkStartUp").Checked = true;
            });

            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal("typed", form.Folder);
            // Driver and Desktop were cleared, StartMenu left at its default, and StartUp set.
            Assert.Equal("False True False True", Options(form));
        }

        [Fact]
        public void OkKeepsDialogOpenUntilPathIsRooted()
        {
            InsFolderForm form = new InsFolderForm();
            // GetFullPath resolves "Desk" against the current directory, giving a rooted form of
            // the same name.
            string rooted = Path.GetFullPath("Desk");
            bool openAfterRelative = false, openAfterEmpty = false;
            DialogResult result = Run(form,
                () => Find<TextBox>(form, "txtFolder").Text = "Desk",
                () => Find<Button>(form, "btnOK").PerformClick(),
                () => openAfterRelative = form.Visible,
                () => Find<TextBox>(form, "txtFolder").Text = "",
                () => Find<Button>(form, "btnOK").PerformClick(),
                () => openAfterEmpty = form.Visible,
                () => Find<TextBox>(form, "txtFolder").Text = rooted,
                () => Find<Button>(form, "btnOK").PerformClick());

            // Each Visible reading happens one tick after the OK click, so it shows that neither a
            // relative nor an empty path closed the dialog.
            Assert.True(openAfterRelative && openAfterEmpty);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(rooted, form.Folder);
        }

        [Fact]
        public void TextsFollowUiLanguageWithEnglishWhereNoneAreGiven()
        {
            // The culture is saved and restored in finally so later tests run under the original
            // UI language.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
                // Texts are read when the form is constructed, so the culture is set before each
                // new.
                InsFolderForm japanese = new InsFolderForm();
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                InsFolderForm french = new InsFolderForm();

                Assert.Equal("インストール先のフォルダを指定してください", japanese.Text);
                Assert.Equal("入力ドライバをインストールする", japanese.Controls["chkDriver"].Text);
                Assert.Equal("スタートメニューに追加する", japanese.Controls["chkStartMenu"].Text);
                Assert.Equal("デスクトップに追加する", japanese.Controls["chkDesktop"].Text);
                Assert.Equal("スタートアップに登録する", japanese.Controls["chkStartUp"].Text);
                Assert.Equal("決定", japanese.Controls["btnOK"].Text);
                // French has no texts of its own and gets the English ones.
                Assert.Equal("Please specify an install folder OK", french.Text + " " + french.Controls["btnOK"].Text);
            }
            finally {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}

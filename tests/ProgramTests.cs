/*
 * Drives the program's two forms. formSelectFolders checks a test folder and a result folder
 * before opening formTest. formTest connects to a tracker, runs the test by key presses and writes
 * the results. Field reaches private controls by reflection, Raise raises key events through the
 * protected On methods, and CloseWhenShown catches and closes modal windows. Test folders are
 * built in fresh temporary directories. AtFormTestAddress sets the tracker address that formTest
 * connects to while an action runs.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using testWinForms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the program's forms as a user does: text typed into the boxes, buttons clicked and
    /// keys pressed, each through the handlers the designer wires.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// The address set for the tracker while AtFormTestAddress runs.
        /// </summary>
        const string FormTestAddress = "tobii-prp://eyetracker.example/";

        [Fact]
        public void GoShowsOnlyWithBothPathsAndEnterGoes()
        {
            string test = TestFolder("1", "a.jpg"), result = NewFolder("result");
            using (var form = new formSelectFolders())
            {
                form.Show();
                TextBox testDir = Field<TextBox>(form, "txtbxTestDir"), resultDir = Field<TextBox>(form, "txtbxResultDir");
                Button go = Field<Button>(form, "btnGo");

                testDir.Text = test;
                // Go stays hidden until both boxes hold text, and hides again as soon as either is
                // emptied.
                Assert.False(go.Visible);
                resultDir.Text = result;
                Assert.True(go.Visible);
                testDir.Text = "";
                Assert.False(go.Visible);
                // With the test box empty, Enter in the result box opens no test window.
                Assert.Null(CloseWhenShown<formTest>(() => Raise(resultDir, "OnKeyDown", new KeyEventArgs(Keys.Enter))));

                testDir.Text = test;
                Assert.NotNull(CloseWhenShown<formTest>(() => Raise(resultDir, "OnKeyDown", new KeyEventArgs(Keys.Enter))));
            }
        }

        [Fact]
        public void TestFolderCheckListsEveryMissingItem()
        {
            using (var form = new formSelectFolders())
            {
                form.Show();
                Field<TextBox>(form, "txtbxTestDir").Text = NewFolder("empty");
                Field<TextBox>(form, "txtbxResultDir").Text = NewFolder("result");
                Label error = Field<Label>(form, "lblTestErr");

                // An empty folder fails all three checks, and the label lists each failure on its
                // own line.
                Assert.Null(CloseWhenShown<formTest>(() => Field<Button>(form, "btnGo").PerformClick()));
                Assert.True(error.Visible);
                Assert.Equal("Error:\n- Folder is missing an info.txt file.\n- Folder is missing an initImg file.\n- Folder is missing an images folder.", error.Text);

                Field<TextBox>(form, "txtbxTestDir").Text = Path.Combine(Path.GetTempPath(), "no-such-test-folder");
                Field<Button>(form, "btnGo").PerformClick();
                // A folder that does not exist reports only that, without the three item checks.
                Assert.Equal("Error:\n- Folder does not exist.", error.Text);
            }
        }

        [Fact]
        public void ResultFolderCheckRefusesAMissingFolderAndAsksBeforeOverwriting()
        {
            string result = NewFolder("result");
            // An info.txt and a .bin data file in the result folder, each of which should bring
            // one warning line.
            File.WriteAllText(Path.Combine(result, "info.txt"), "old");
            File.WriteAllText(Path.Combine(result, "initImg.bin"), "old");
            using (var form = new formSelectFolders())
            {
                form.Show();
                Field<TextBox>(form, "txtbxTestDir").Text = TestFolder("1", "a.jpg");
                Button go = Field<Button>(form, "btnGo");
                Panel confirm = Field<Panel>(form, "pnlConfirm");

                Field<TextBox>(form, "txtbxResultDir").Text = Path.Combine(result, "missing");
                Assert.Null(CloseWhenShown<formTest>(() => go.PerformClick()));
                Assert.True(Field<Label>(form, "lblResultErr").Visible);
                Assert.Equal("ERROR:\n- Folder does not exist.", Field<Label>(form, "lblResultErr").Text);

                Field<TextBox>(form, "txtbxResultDir").Text = result;
                // Existing files open no test window yet. Instead they show the warning and swap
                // Go for the Yes/No panel.
                Assert.Null(CloseWhenShown<formTest>(() => go.PerformClick()));
                Assert.Equal("WARNING:\n- Folder already contains an info.txt file. This file will be overwritten.\n- Folder already contains data files. These files will be overwritten.", Field<Label>(form, "lblResultWarning").Text);
                Assert.True(confirm.Visible);
                Assert.False(go.Visible);

                // No hides the panel and brings Go back.
                Field<Button>(form, "btnNo").PerformClick();
                Assert.False(confirm.Visible);
                Assert.True(go.Visible);

                go.PerformClick();
                Assert.NotNull(CloseWhenShown<formTest>(() => Field<Button>(form, "btnYes").PerformClick()));
                // After Yes, the old info.txt is expected to be empty.
                Assert.Equal("", File.ReadAllText(Path.Combine(result, "info.txt")));

                // An edited path is checked again before Yes can open the test window.
                Field<TextBox>(form, "txtbxResultDir").Text = Path.Combine(result, "missing");
                Assert.False(confirm.Visible);
                Assert.True(go.Visible);
            }
        }

        [Fact]
        public void TrackerConnectsAtStartAtItsAddressOrThroughRefresh()
        {
            string test = TestFolder("1", "a.jpg"), result = NewFolder("result");
            AtFormTestAddress(() =>
            {
            using (var form = new formTest(test, result))
            {
                Assert.Equal("Tracker connected", Field<Label>(form, "lblTrackerConnection").Text);
                Assert.True(Field<Button>(form, "btnBeginTest").Enabled);
            }
            });

            // Outside AtFormTestAddress the form finds no tracker at start and disables Begin, yet
            // Refresh is still expected to connect.
            using (var form = new formTest(test, result))
            {
                form.Show();
                Label connection = Field<Label>(form, "lblTrackerConnection");
                Assert.Equal("Tracker not connected.", connection.Text);
                Assert.False(Field<Button>(form, "btnBeginTest").Enabled);

                Field<Button>(form, "btnTrackerRefresh").PerformClick();
                Assert.Equal("Tracker connected", connection.Text);
                Assert.True(Field<Button>(form, "btnBeginTest").Visible);
            }
        }

        [Fact]
        public void InstructionsDialogShowsTheKeysTheTestUses()
        {
            string text = null;
            using (var form = new formTest(TestFolder("1", "a.jpg"), NewFolder("result")))
            {
                form.Show();
                // The instructions dialog is modal, so its label is read inside the inspect
                // callback before CloseWhenShown closes the dialog.
                Assert.NotNull(CloseWhenShown<formTestInstructions>(() => Field<Button>(form, "btnOpenInstructions").PerformClick(),
                    instructions => text = Field<Label>(instructions, "lblInstructions").Text));
            }

            Assert.Contains("space bar", text);
            Assert.Contains("press A", text);
            Assert.Contains("L if it does not match", text);
            Assert.Contains("Esc", text);
        }

        [Fact]
        public void TestRunRecordsGazeOnEachImageAndScoresTheAnswers()
        {
            StandIn.Script("0.5 0.5");
            // The answer key is 1 then 0 for the two images. b.jpg is created first, yet a.jpg is
            // expected first in info.txt.
            string test = TestFolder("10", "b.jpg", "a.jpg"), result = NewFolder("result");
            AtFormTestAddress(() =>
            {
            using (var form = new formTest(test, result))
            {
                form.Show();
                Field<Button>(form, "btnBeginTest").PerformClick();
                // Space leaves the initial image, and each A then answers an image. The sleeps
                // give the gaze stream time to record points on each image.
                foreach (char key in " aa")
                {
                    Thread.Sleep(300);
                    Raise(form, "OnKeyPress", new KeyPressEventArgs(key));
                }
                Assert.True(Field<Button>(form, "btnHome").Visible);
                Field<Button>(form, "btnHome").PerformClick();
                // Home disposes the form.
                Assert.True(form.IsDisposed);
            }
            });

            // A 400x300 image fills the 990 pixel high area 1320 wide from x = 299, so the display
            // centre (959, 495) is (660, 495) on the image.
            foreach (string bin in new[] { "initImg.bin", "a.bin", "b.bin" })
            {
                // Each .bin file holds x,y pairs as 32-bit ints, and every pair must be the
                // scripted centre mapped onto the image.
                int[] points = Ints(Path.Combine(result, bin));
                Assert.NotEmpty(points);
                Assert.All(points.Where((value, i) => i % 2 == 0), x => Assert.Equal(660, x));
                Assert.All(points.Where((value, i) => i % 2 == 1), y => Assert.Equal(495, y));
            }
            // info.txt holds the count of images shown, the initial one included, then the initial
            // image path. Each image path follows, with its key answer and the answer pressed, A
            // counting as 1. The last line is the correct count over the images answered. Here a
            // matches (1, 1) and b does not (0, 1), so 1/2.
            Assert.Equal(new[] { "3", test + @"\initImg.jpg", test + @"\images\a.jpg", "1", "1", test + @"\images\b.jpg", "0", "1", "1/2" },
                File.ReadAllLines(Path.Combine(result, "info.txt")));
        }

        [Fact]
        public void EscapeEndsTheTestEarly()
        {
            StandIn.Script("0.5 0.5");
            string test = TestFolder("10", "a.jpg", "b.jpg"), result = NewFolder("result");
            AtFormTestAddress(() =>
            {
            using (var form = new formTest(test, result))
            {
                form.Show();
                Field<Button>(form, "btnBeginTest").PerformClick();
                Raise(form, "OnKeyPress", new KeyPressEventArgs(' '));
                // Char 27 is Escape. It ends the test after the initial image, so only initImg
                // counts and nothing has been answered.
                Raise(form, "OnKeyPress", new KeyPressEventArgs((char)27));
                Assert.True(Field<Button>(form, "btnHome").Visible);
            }
            });

            Assert.Equal(new[] { "1", test + @"\initImg.jpg", "0/0" }, File.ReadAllLines(Path.Combine(result, "info.txt")));
            // The second image was never shown, so it leaves no data file.
            Assert.False(File.Exists(Path.Combine(result, "b.bin")));
        }

        [Fact]
        public void ShortAnswerKeyOrNoImagesDoNotStopTheTest()
        {
            // A test folder with one key answer for two images, one with no images, and a second
            // result folder holding earlier results that must be replaced.
            string shortKey = TestFolder("1", "a.jpg", "b.jpg"), noImages = TestFolder("1"), result = NewFolder("result"), earlier = NewFolder("result");
            File.WriteAllText(Path.Combine(earlier, "info.txt"), "earlier\nresults\n");
            AtFormTestAddress(() =>
            {
            // Each tuple holds a test folder, a result folder and the keys to press.
            foreach (var run in new[] { (shortKey, result, " al"), (noImages, earlier, " ") })
            {
                using (var form = new formTest(run.Item1, run.Item2))
                {
                    form.Show();
                    Field<Button>(form, "btnBeginTest").PerformClick();
                    foreach (char key in run.Item3)
                    {
                        Raise(form, "OnKeyPress", new KeyPressEventArgs(key));
                    }
                    Assert.True(Field<Button>(form, "btnHome").Visible);
                }
            }
            });

            // An image past the end of the answer key has no correct answer and never scores.
            Assert.Equal(new[] { "3", shortKey + @"\initImg.jpg", shortKey + @"\images\a.jpg", "1", "1", shortKey + @"\images\b.jpg", "\0", "0", "1/2" },
                File.ReadAllLines(Path.Combine(result, "info.txt")));
            // With no images the run ends after the initial image with 0/0, and the earlier
            // info.txt is replaced.
            Assert.Equal(new[] { "1", noImages + @"\initImg.jpg", "0/0" }, File.ReadAllLines(Path.Combine(earlier, "info.txt")));
        }

        /// <summary>
        /// Runs the action with the stand-in answering at the address the test window asks for.
        /// </summary>
        static void AtFormTestAddress(Action action)
        {
            // The variable is set for the whole process and cleared in finally. This way the
            // second half of TrackerConnectsAtStartAtItsAddressOrThroughRefresh runs without it,
            // even if the action fails.
            Environment.SetEnvironmentVariable("EYETRACKER_STANDIN_ADDRESS", FormTestAddress);
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("EYETRACKER_STANDIN_ADDRESS", null);
            }
        }

        static string NewFolder(string name)
        {
            // A new GUID folder under the temporary path keeps runs apart, and the named folder is
            // created inside it.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// A test folder: the answer key in info.txt, a 400x300 initial image and the images.
        /// </summary>
        static string TestFolder(string answerKey, params string[] images)
        {
            string path = NewFolder("test1");
            // The answer key is the first line of info.txt, with one character per image.
            File.WriteAllText(Path.Combine(path, "info.txt"), answerKey + "\n");
            Directory.CreateDirectory(Path.Combine(path, "images"));
            // The images are saved first and the initial image last, all as blank 400x300 JPEGs.
            foreach (string file in images.Select(image => Path.Combine(path, "images", image)).Append(Path.Combine(path, "initImg.jpg")))
            {
                using (var bitmap = new Bitmap(400, 300))
                {
                    bitmap.Save(file, ImageFormat.Jpeg);
                }
            }
            return path;
        }

        static int[] Ints(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            // Each int takes four bytes in the machine's byte order. Trailing bytes that fall
            // short of four are dropped.
            return Enumerable.Range(0, bytes.Length / 4).Select(i => BitConverter.ToInt32(bytes, i * 4)).ToArray();
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a mistyped control name fails with
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Raises a control's event the way Windows Forms does, through its protected On method.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e) => typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        /// <summary>
        /// Runs the action; a modal form of type T that it opens is inspected and closed once shown.
        /// Null when none opened.
        /// </summary>
        static T CloseWhenShown<T>(Action action, Action<T> inspect = null) where T : Form
        {
            T shown = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // The timer ticks on the UI thread, and a modal form's own message loop keeps
                // serving it while action is blocked in ShowDialog. The tick finds the form,
                // inspects it and closes it, which lets ShowDialog and so action return. If action
                // opens no modal form, none is found and shown stays null.
                timer.Tick += (sender, e) =>
                {
                    shown = Application.OpenForms.OfType<T>().FirstOrDefault();
                    if (shown == null) return;
                    // The timer is stopped before inspect runs, so no further tick fires while the
                    // form is being read and closed.
                    timer.Stop();
                    inspect?.Invoke(shown);
                    shown.Close();
                };
                timer.Start();
                action();
            }
            return shown;
        }
    }
}

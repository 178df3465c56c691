using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Tobii.Research;

namespace testWinForms
{
    public partial class formTest : Form
    {
        private string testDir;
        private string userDir = "\0";
        private string[] fileNames;
        private int imgIndex = -1;
        private string[] testInfo = { "\0" };
        private string answerKey = "\0";
        private int score = 0;

        /// <summary>
        /// These sizes place every control and also scale the gaze data, so they must match the
        /// area the form shows for gaze points to line up with the image.
        /// </summary>
        private int screenX = 1919;
        private int screenY = 990;

        // StreamWriter and BinaryWriter data for eye tracking
        StreamWriter f;
        /// <summary>
        /// BinaryWriter.Null stands for no open file, so endEyeTracking disposes only a writer that
        /// was opened, and endTest can dispose before any file exists.
        /// </summary>
        BinaryWriter dataFile = BinaryWriter.Null;
        // Guards dataFile between the tracker's thread, which writes samples, and endEyeTracking,
        // which closes it.
        readonly object dataFileLock = new object();

        // IEyeTracker object for tracking gaze
        IEyeTracker tracker;

        // Booleans to check for test and tracker status 
        bool testActive = false;
        bool trackingActive = false;

        public formTest(string formTestDir, string formUserDir)
        {
            // The designer controls must exist before the code below sizes and places them.
            InitializeComponent();

            // Test directory and user directory
            // Formatted as "..\..\..\testImages\test1" and "..\..\..\allUsers\userName"
            testDir = formTestDir;
            userDir = formUserDir;


            // Start button
            btnBeginTest.Location = new Point(screenX / 2 - btnBeginTest.Width / 2,
                                            screenY / 2 - btnBeginTest.Height / 2);

            // Open instructions button
            btnOpenInstructions.Location = new Point((btnBeginTest.Width - btnOpenInstructions.Width) / 2 + btnBeginTest.Location.X, btnBeginTest.Location.Y + btnBeginTest.Height + 20);

            // Home button
            btnHome.Size = btnBeginTest.Size;
            // Home takes the start button's size and place, and it stays hidden until endTest
            // shows it.
            btnHome.Location = btnBeginTest.Location;


            //Sizes and locations of match/no match labels
            lblNoMatch.Height = screenY;
            lblNoMatch.Width = screenX / 2;
            // The match and no-match labels each fill half the screen, with match on the left and
            // no match on the right.
            lblNoMatch.Location = new Point(screenX / 2, 0);

            lblMatch.Height = screenY;
            lblMatch.Width = screenX / 2;
            lblMatch.Location = new Point(0, 0);

            // Label for test name
            string[] tempFormTestDir = testDir.Split('\\', '/');
            // The test name is the last path segment, for example "test1" from
            // "..\..\..\testImages\test1".
            lblTestName.Text = tempFormTestDir[tempFormTestDir.Length - 1];
            lblTestName.Location = new Point(screenX / 2 - lblTestName.Width / 2,
                                             140);

            // Connects to the Tobii device automatically
            // If no tracker is connected, remains null
            tracker = EyeTrackingOperations.GetEyeTracker("tobii-prp://eyetracker.example/");
            // The start button becomes usable only once a tracker is found; otherwise Refresh has
            // to find one.
            if (tracker != null)
            {
                lblTrackerConnection.Text = "Tracker connected";
                lblTrackerConnection.ForeColor = Color.Green;
                btnBeginTest.Enabled = true;
                btnBeginTest.Visible = true;
            }

            // Picture setup
            // Gets all images from the specified directory
            fileNames = Directory.GetFiles(testDir + @"\images");
            Array.Sort(fileNames, StringComparer.OrdinalIgnoreCase);
            // With no images there are no names to trim; the test ends after the initial image.
            if (fileNames.Length == 0)
            {
                // No files in the directory
            }
            else
            {
                // Modifies fileNames to remove the parent directories, leaving only the actual file names
                for (int i = 0; i < fileNames.Length; i++)
                {
                    string[] temp = fileNames[i].Split('\\', '/');
                    // Only the bare name is kept; bin files use the part before the first dot, so
                    // "cat.v2.jpg" records to "cat.bin" and image names must differ before that
                    // dot.
                    fileNames[i] = temp[temp.Length - 1];
                }
            }

            // Reading the test info file
            // Separated by \n. It should have already been properly formatted by testBrowser
            // Position 0 is the answer key
            // Contains the full path to the test images folder
            if (File.Exists(testDir + @"\info.txt"))
            {
                testInfo = File.ReadAllLines(testDir + @"\info.txt");
                if (testInfo != null && testInfo.Length > 0)
                {
                    answerKey = testInfo[0];
                }
            }
            // An image past the end of the answer key has no correct answer: '\0', which never
            // scores.
            answerKey = answerKey.PadRight(fileNames.Length, '\0');

            // Reading the user's info file
            // Deletes any info that may already exist in it
            // Ensures that old data does not persist into new tests
            if (File.Exists(userDir + @"\info.txt"))
            {
                // Truncating keeps the file in place; if it is missing, the later appends create
                // it.
                File.WriteAllText(userDir + @"\info.txt", "");
            }
        }

        // Begins recording eye tracking data
        private void startEyeTracking(string fName)
        {
            // Do nothing if there is no valid tracker connection
            if (tracker == null)
            {
                trackingActive = false;
                return;
            }

            // Opens the binaryWriter file for gaze location data
            dataFile = new BinaryWriter(File.Open(fName, FileMode.Create));

            // This event handler is what actually records data
            tracker.GazeDataReceived += EyeTrackerGazeDataReceived;

            trackingActive = true;
        }

        // Ends recording eye tracking data
        private void endEyeTracking()
        {
            // Do nothing if there is no valid tracker connection
            if (tracker == null)
            {
                trackingActive = false;
                return;
            }

            // Remove the GazeDataReceived listener
            tracker.GazeDataReceived -= EyeTrackerGazeDataReceived;

            // Close dataFile (handle outstanding data buffer)
            lock (dataFileLock)
            {
                if (dataFile != BinaryWriter.Null)
                {
                    // Disposing flushes buffered samples and closes the bin file.
                    dataFile.Dispose();
                }
                dataFile = BinaryWriter.Null;
            }

            trackingActive = false;
        }

        // When the eye tracker receives gaze data, log it to binary file
        private void EyeTrackerGazeDataReceived(object sender, GazeDataEventArgs e)
        {
            // A sample is dropped only when both eyes are invalid.
            if (e.RightEye.GazePoint.Validity == Validity.Invalid && e.LeftEye.GazePoint.Validity == Validity.Invalid) return;

            // An invalid eye takes the valid eye's position, so the average is that eye alone.
            NormalizedPoint2D left = e.LeftEye.GazePoint.Validity == Validity.Valid ? e.LeftEye.GazePoint.PositionOnDisplayArea : e.RightEye.GazePoint.PositionOnDisplayArea;
            NormalizedPoint2D right = e.RightEye.GazePoint.Validity == Validity.Valid ? e.RightEye.GazePoint.PositionOnDisplayArea : left;

            // Gaze positions come in 0..1 across the display area, so the average of both eyes is
            // scaled by the screen size; left X 0.40 and right X 0.60 give 0.50 * 1919 = 959.
            int avgX = (int)(screenX * ((left.X + right.X) / 2f));
            int avgY = (int)(screenY * ((left.Y + right.Y) / 2f));

            // Record data only if it falls on the image
            if (avgX >= imgTest.Location.X && avgX <= imgTest.Location.X + imgTest.Width &&
                avgY >= imgTest.Location.Y && avgY <= imgTest.Location.Y + imgTest.Height)
            {
                // Position relative to image top left at (0,0)
                avgX -= imgTest.Location.X;
                avgY -= imgTest.Location.Y;

                // Each kept sample is two 4-byte ints, X then Y relative to the image, so a reader
                // takes 8 bytes per point in that order. A sample that comes in as tracking ends
                // goes to BinaryWriter.Null.
                lock (dataFileLock)
                {
                    dataFile.Write(avgX);
                    dataFile.Write(avgY);
                }
            }
        }

        // Displays an image on the window with the specified path
        private void displayImage(string imageName)
        {
            // Temporarily hides image
            imgTest.Visible = false;

            try
            {
                // If the file is missing or unreadable the image stays hidden and keeps its
                // previous size.
                imgTest.Image = new Bitmap(new MemoryStream(File.ReadAllBytes(imageName)));
            }
            catch (FileNotFoundException)
            {
                // Shouldn't be reached
                return;
            }
            catch (ArgumentException)
            {
                // Shouldn't be reached
                return;
            }

            // Scales image.width and image.height to match screen resolution
            int width = 0;
            int height = 0;

            // Corrects to height
            height = screenY;
            // Fit to full height first, keeping the aspect ratio; a 1600x1200 image becomes 990
            // high and 1320 wide.
            width = (int)(((float)imgTest.Image.Width / imgTest.Image.Height) * height);

            // If width is too large, corrects to width
            if (width > screenX)
            {
                width = screenX;
                // A wide image such as 3000x1000 would come out 2970 wide, so it is refit to 1919
                // wide and 639 high instead.
                height = (int)(((float)imgTest.Image.Height / imgTest.Image.Width) * width);
            }

            // Set height and width of image
            imgTest.Height = height;
            imgTest.Width = width;

            // Centers image
            int screenMidX = screenX / 2;
            int screenMidY = screenY / 2;
            
            // Centers on the screen midpoint; a 1320 wide image gets x = 959 - 660 = 299.
            int x = screenMidX - imgTest.Width / 2;
            int y = screenMidY - imgTest.Height / 2;

            imgTest.Location = new Point(x, y);

            // Show image
            imgTest.Visible = true;
        }

        // Keypress event handler to determine what to do with each user input
        private void formTest_KeyPress(object sender, KeyPressEventArgs e)
        {
            // If the test is not active, do nothing
            if (!testActive) return;

            // Do nothing
            // If the image index is -1 AND the user does not press space

            // Run first stimuli
            // If the image index is -1 AND the user presses space

            // Run a tracking image
            // If the image index > -1 AND a or l is pressed

            // End test
            // If escape is pressed

            // Start first test image
            // imageIndex = -1
            if (imgIndex == -1 && e.KeyChar == ' ')
            {
                // Ends tracking or ensures it is ended
                endEyeTracking();
                
                // Append test.images.Length + 1 to user info
                // Add testDir + \\initImg.jpg to user info
                File.AppendAllText(userDir + @"\info.txt", 
                    (fileNames.Length + 1) + "\n" + testDir + @"\initImg.jpg" + "\n");

                // Image navigation//labeling
                imgIndex++;

                // With no images the test ends after the initial image
                if (imgIndex > fileNames.Length - 1)
                {
                    endTest();
                    return;
                }

                // Displays image of the same name as the bin file
                displayImage(testDir + @"\images\" + fileNames[imgIndex]);

                // Recording data to bin file that has the same name as the image
                startEyeTracking(userDir + @"\" + @fileNames[imgIndex].Split('.')[0] + ".bin");

                return;
            }

            // Begin test images
            // imageIndex >= 0
            else if (imgIndex > -1 && (e.KeyChar == 'a' || e.KeyChar == 'l'))
            {
                // Ends tracking or ensures it is ended
                endEyeTracking();

                // Appends the image path to user info
                File.AppendAllText(userDir + @"\info.txt", 
                    testDir + @"\images\" + fileNames[imgIndex] + "\n");
                    // Appends the correct answer to user info
                    File.AppendAllText(userDir + @"\info.txt", answerKey[imgIndex] + "\n");
                
                // Scores this answer
                // Appends whether the user selected match/no-match to user info
                if (e.KeyChar == 'a')
                {
                    // Character imgIndex of the key belongs to fileNames[imgIndex]; '1' means
                    // match and '0' means no match.
                    if(answerKey[imgIndex] == '1')
                    {
                        score++;
                    }
                    // Each image record is its path, the correct answer, then this response, with
                    // 1 for 'a' (match).
                    File.AppendAllText(userDir + @"\info.txt", "1\n");
                }
                else if (e.KeyChar == 'l')
                {
                    if (answerKey[imgIndex] == '0')
                    {
                        score++;
                    }
                    // 0 for 'l' (no match), the same coding as the answer key.
                    File.AppendAllText(userDir + @"\info.txt", "0\n");
                }

                // Image navigation//labeling
                imgIndex++;

                // Determine if the next image is valid to view and act accordingly
                // No valid subsequent image, end test
                if (imgIndex > fileNames.Length - 1)
                {
                    // After the last image is answered imgIndex equals fileNames.Length, so no
                    // further bin file is opened.
                    endTest();
                    return;
                }

                // Begin showing images in the same oder as the BIN files
                displayImage(testDir + @"\images\" + fileNames[imgIndex]);

                // Begin recording data to, BIN file in the same order as the test images
                startEyeTracking(userDir + @"\" + @fileNames[imgIndex].Split('.')[0] + ".bin");

                return;
            }

            // End the test
            // imageIndex > -1 or imageIndex == -1
            else if (testActive && e.KeyChar == (char)Keys.Escape)
            {
                // Ends tracking or ensures it is ended
                if (trackingActive)
                {
                    // Escape can come before any bin file is open, so tracking is ended only if it
                    // is active.
                    endEyeTracking();
                }

                endTest();
                return;
            }
        }

        // Ends the test and returns to form0
        private void endTest()
        {
            // Set flag to signify the test ended
            testActive = false;

            // Hide the image
            imgTest.Visible = false;

            // Close dataFile
            dataFile.Dispose();

            // Ensure the user info's info -> number of attempts is accurate
            if (imgIndex > -1)
            {
                // Skipped when the test ends before space is pressed, because the header line has
                // not been written yet.
                string[] userResults = File.ReadAllLines(userDir + @"\info.txt");
                userResults[0] = (imgIndex + 1).ToString();
                File.WriteAllLines(userDir + @"\info.txt", userResults);
            }

            // Writes the user's score/number of images answered; imgIndex counts the answers, and
            // is -1 only when the test ends before space
            File.AppendAllText(userDir + @"\info.txt", score + "/" + Math.Max(imgIndex, 0));
            
            // Update internals
            lblMatch.Visible = false;
            lblNoMatch.Visible = false;
            btnHome.Visible = true;
            btnHome.Enabled = true;
        }

        // Buttons
        // Start test
        private void btnBeginTest_Click(object sender, EventArgs e)
        {
            // Do nothing if no tracker is connected
            if (tracker == null)
            {
                btnBeginTest.Visible = false;
                return;
            }

            // Disable refresh tracker button
            btnBeginTest.Enabled = false;
            btnTrackerRefresh.Enabled = false;

            // Hide all gui read elements
            btnBeginTest.Visible = false;
            btnTrackerRefresh.Visible = false;
            lblTrackerConnection.Visible = false;
            btnOpenInstructions.Visible = false;
            lblTestName.Visible = false;
            lblNoMatch.Visible = true;
            lblMatch.Visible = true;


            // Ensure keyPreview is true before focusing/setting visible false
            // Focus back to form in case the user selected the button with mouse,
            // this allows the user to continue using keyboard inputs
            this.Focus();

            // Begins test
            testActive = true;

            // Displays first image
            displayImage(testDir + @"\initImg.jpg");

            // Begins eye tracking
            startEyeTracking(userDir + @"\initImg.bin");
        }

        // Refresh tracker connect
        private void btnTrackerRefresh_Click(object sender, EventArgs e)
        {
            // Disable refresh tracker button
            btnTrackerRefresh.Enabled = false;
            btnBeginTest.Enabled = false;

            // Hide begin test button
            btnBeginTest.Visible = false;
            lblTrackerConnection.ForeColor = Color.White;
            lblTrackerConnection.Text = "Searching";
            // Paints the "Searching" text before the blocking search loop starts.
            this.Update();

            // Find tracker connections
            tracker?.Dispose();
            tracker = null;

            // Do 10 attempts, one every 600ms
            for(int i = 0; i < 10; i++)
            {
                var trackers = EyeTrackingOperations.FindAllEyeTrackers();

                // Cycle the attepmpt message
                if (trackers.Count > 0)
                {
                    // The first tracker found is the one used.
                    tracker = EyeTrackingOperations.GetEyeTracker(trackers[0].Address);
                    if (tracker != null)
                    {
                        lblTrackerConnection.Text = "Tracker connected";
                        lblTrackerConnection.ForeColor = Color.Green;
                        btnBeginTest.Visible = true;
                        btnBeginTest.Enabled = true;
                        btnTrackerRefresh.Enabled = true;
                        return;
                    }
                }
                

                // The dots cycle: attempts 0, 4 and 8 reset to "Searching.", and the others add
                // one dot.
                if (i % 4 == 0)
                {
                    lblTrackerConnection.Text = "Searching.";
                }
                else
                {
                    lblTrackerConnection.Text += ".";
                }
                this.Update();
                // This blocks the UI thread, so Update repaints the label on each pass; ten
                // attempts wait up to 6 seconds in all.
                Thread.Sleep(600);
            }

            // Failed to connect probably because no tracker is connected
            lblTrackerConnection.ForeColor = Color.Red;
            lblTrackerConnection.Text = "Tracker not connected";
            btnTrackerRefresh.Enabled = true;
        }

        private void btnOpenInstructions_Click(object sender, EventArgs e)
        {
            // The dialog is modal and is disposed once it closes.
            using (Form formInstructions = new formTestInstructions())
            {
                formInstructions.ShowDialog();
            }
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // Ensure all readers and writers are closed when the form is closed
        private void formTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only while a test is running, so closing after endTest does not append the score a
            // second time.
            if (testActive)
            {
                endEyeTracking();
                endTest();
            }
            tracker?.Dispose();
        }
    }
}

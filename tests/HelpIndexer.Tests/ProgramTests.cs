/*
 * Runs the built indexer as a separate process against generated help pages and compares the whole
 * of its bw_links.txt output. RunIndexer writes the pages, starts the program, requires exit code
 * 0 and returns the file, while Entry builds the expected block for one anchor.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace HelpIndexer.Tests {
    public class ProgramTests {
        // Starts the built program in a new working folder holding the help folder with these pages
        // and returns what it wrote to bw_links.txt.
        static string RunIndexer(params (string sName, string sText)[] aPages) {
            string sWork = Directory.CreateTempSubdirectory().FullName;
            string sHelp = Path.Combine(sWork, "\\bwdev\\OpenPHD_Mods\\Help_Rewrite\\");
            Directory.CreateDirectory(sHelp);
            foreach (var oPage in aPages)
                File.WriteAllText(Path.Combine(sHelp, oPage.sName), oPage.sText);
            // The program runs through dotnet from the test output folder, with the temporary
            // folder as working directory, which is where bw_links.txt is read back from.
            var oStart = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "HelpIndexer.dll")) { WorkingDirectory = sWork };
            using (Process oRun = Process.Start(oStart)) {
                oRun.WaitForExit();
                // A nonzero exit fails the test before the output file is read.
                Assert.Equal(0, oRun.ExitCode);
            }
            return File.ReadAllText(Path.Combine(sWork, "bw_links.txt"));
        }

        /// <summary>
        /// Each tab-indented block uses \n breaks and holds the keyword and page title as two Name
        /// params, then page#anchor as Local.
        /// </summary>
        static string Entry(string sKeyword, string sTitle, string sLocal) {
            return "\t<LI><OBJECT type=\"text/sitemap\">\n\t\t<param name=\"Name\" value=\"" + sKeyword
                + "\">\n\t\t<param name=\"Name\" value=\"" + sTitle + "\">\n\t\t<param name=\"Local\" value=\""
                + sLocal + "\">\n\t\t</OBJECT>\n";
        }

        [Fact]
        public void WritesOneEntryPerNamedAnchorWithPageTitle() {
            string sLinks = RunIndexer(
                ("guide.htm", "<html>\n<head><title>Guiding Basics</title></head>\n<body>\n"
                    + "<p><a name=\"intro\"></a>introduction to guiding<br>\n"
                    + "<a name=\"calib\"></a>calibration steps<br><a name=\"dither\"></a>dithering</p>\n"
                    + "<p>See <a name=\"long\"></a>\nlong exposures</p>\n</body>\n</html>\n"),
                ("tools.htm", "<html>\n<title>Tools Menu</title>\n<p>No anchors on this line.</p>\n"
                    + "<a name=\"drift\"></a>drift alignment<br>\n<a name=\"guidecam\"></a>guide\ncamera<br>\n</html>\n"),
                ("empty.htm", "<html>\n<title>Nothing Here</title>\n<p>No anchors.</p>\n</html>\n"),
                ("notes.txt", "<a name=\"note\"></a>not a page<br>\n</html>\n"));

            // Anchor text is capitalized and may run across a line break, as "guide\ncamera" gives
            // "Guide camera"; empty.htm adds nothing and notes.txt is left out.
            string sGuide = Entry("Introduction to guiding", "Guiding Basics", "guide.htm#intro")
                + Entry("Calibration steps", "Guiding Basics", "guide.htm#calib")
                + Entry("Dithering", "Guiding Basics", "guide.htm#dither")
                + Entry("Long exposures", "Guiding Basics", "guide.htm#long");
            string sTools = Entry("Drift alignment", "Tools Menu", "tools.htm#drift")
                + Entry("Guide camera", "Tools Menu", "tools.htm#guidecam");
            // The order of pages is not fixed, so sLinks must equal either ordering of the two
            // pages' blocks.
            Assert.Contains(sLinks, new[] { sGuide + sTools, sTools + sGuide });
        }

        [Fact]
        public void EmptyHelpFolderGivesEmptyIndex() {
            // With no pages the program still exits with 0 and writes an empty file.
            Assert.Equal("", RunIndexer());
        }
    }
}

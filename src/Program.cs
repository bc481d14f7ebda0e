using System;
using System.IO;

namespace HelpIndexer {
    public class Program {
        public static string sCurrFilename;
        public static string sCurrTitle;
        public static string sCurrBookmark;

        public static string Title(string sBuff) {
            // NOTE: Since file may be padded to hold edit-subjects, assume title already exists on a single
            // line - already checked
            int iPos = sBuff.IndexOf("<title>");
            // Skip the 7 characters of "<title>". The tag must be on this line, which Main checks
            // before calling.
            string sString = sBuff.Substring(iPos+7); // Copy past tag
            // The title ends at the next '<', so the title and its closing tag must share one
            // line.
            int iDone = sString.IndexOf('<');    // Find end of string
            sString = sString.Substring(0, iDone);    // Copy title
            return sString;
        }

        public static void NamedAnchor(StreamReader oIn, ref string sBuff, out string sBookMarkTag, out string sBookMarkKeyword) {
            // Read Anchor name <a name=
            int iPos = sBuff.IndexOf("<a name=") + 9;
            string sString = sBuff.Substring(iPos);
            int iDone = sString.IndexOf("\"");
            sBookMarkTag = "#" + sString.Substring(0, iDone);

            // Read between end of Bookmark tag and beginning of next HTML tag <
            iPos = sString.IndexOf("</a>");
            sString = sString.Substring(iPos + 4);
            int iDone2 = sString.IndexOf('<');
            // NOTE: One area in help file has bookmark at end of line
            // therefore need to read in the next line
            if (iDone2 < 0) {
                // This consumes a line from the reader, so Main's loop never sees that line on its
                // own. The space keeps the last word of the first line apart from the first word
                // of the next; a bookmark that ends its line leaves no word before it, so the
                // leading blank is dropped.
                sString = (sString + " " + oIn.ReadLine()).TrimStart();
                iDone2 = sString.IndexOf('<');
            }
            sBookMarkKeyword = sString.Substring(0, iDone2);
            // Uppercase first letter of keyword
            sBookMarkKeyword = Char.ToUpper(sBookMarkKeyword[0]) + sBookMarkKeyword.Substring(1);

            // Store remainder of string
            sBuff = sString.Substring(iDone2);
            return;
        }

        public static void WriteEntry(StreamWriter oOut, string sFName, string sTitle, string sBookMark, string sKeyword) {
            oOut.WriteLine("\t<LI><OBJECT type=\"text/sitemap\">");
            oOut.WriteLine("\t\t<param name=\"Name\" value=\"" + sKeyword + "\">");
            // The second Name value is the page's title.
            oOut.WriteLine("\t\t<param name=\"Name\" value=\"" + sTitle + "\">");
            // Local becomes file name plus "#name", e.g. "page.htm#intro".
            oOut.WriteLine("\t\t<param name=\"Local\" value=\"" + sFName + sBookMark + "\">");
            oOut.WriteLine("\t\t</OBJECT>");
        } // End of WriteEntry

        // NOTE: No HTML fixing, strictly index & file generation
        static void Main(string[] args) {
            StreamReader oCurrFile = null;
            StreamWriter oIndexFile;
            string sBuff;
            string[] dirList = Directory.GetFiles("\\bwdev\\OpenPHD_Mods\\Help_Rewrite\\", "*.htm");
            
            // A relative path, so the index file is written to the working directory.
            oIndexFile = new StreamWriter("bw_links.txt");
            foreach (string sCurrName in dirList) {
                sCurrFilename = Path.GetFileName(sCurrName);
                // Only one page reader is open at a time. The previous one is closed before the
                // next is opened.
                if (oCurrFile != null)
                    oCurrFile.Close();
                oCurrFile = new StreamReader(sCurrName);
                while (oCurrFile.EndOfStream == false) {
                    sBuff = oCurrFile.ReadLine();
                    if (sBuff == null)  // End of file, just exit
                        break;

                    // Title first
                    if (sBuff.Contains("<title>") == true) {
                        sCurrTitle = Title(sBuff);
                        // The title line is not scanned for anchors.
                        continue; // Everything else, skip it
                    } // End if contains Title

                    // Look for anchors
                    if (sBuff.Contains("<a name=") == true) {
                        while (sBuff.Contains("<a name=") == true) {
                            string sCurrKeyword;
                            NamedAnchor(oCurrFile, ref sBuff, out sCurrBookmark, out sCurrKeyword);
                            WriteEntry(oIndexFile, sCurrFilename, sCurrTitle, sCurrBookmark, sCurrKeyword);
                        }
                    } // End if contains anchor
                }   // End while reading file
            }
            
            // Close Files
            oIndexFile.Close();
            
            // The loop leaves the last page's reader open, so it is closed here.
            if (oCurrFile != null)
                oCurrFile.Close();

        } // End of Main

    } // End of program
} // End of namespace

/*
 * Checks the rules that the jobs rely on: parsing, merging and complementing page lists with
 * Fpagenum, naming split files, reading and writing system.ini, looking up language texts with an
 * English fallback, the licence check and mapping extensions to file types. Tests that write
 * system.ini save it first and restore it in finally, because other tests read the same file.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PDFConvert.bllBase;
using PDFConvert.bllConvert;
using PDFConvert.WinForm;
using PDFConvert.WinForm.Ucontrol;
using Xunit;

namespace PDFConvert.Tests
{
    /// <summary>
    /// The rules the jobs rest on: page ranges, settings, language texts, the licence check and
    /// file types.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The trial message passed to the page helpers. A selection that holds exactly this text
        /// counts as no selection.
        /// </summary>
        const string Tips = "Trial version: only the first 5 pages are converted.";

        [Fact]
        public void PageRangesAreMergedPerGroup()
        {
            // Within each semicolon group the numbers are sorted and deduplicated and consecutive
            // runs collapse, so 3, 1,2,7,2 gives 1-3,7, and "5,4;1" gives "4-5;1" with the groups
            // kept in order.
            Assert.Equal("1-3,7", Fpagenum.strMergeNum("3, 1,2,7,2", true));
            Assert.Equal("4-5;1", Fpagenum.strMergeNum("5,4;1", true));
            Assert.Equal("", Fpagenum.strMergeNum("", true));
            Assert.Equal("", Fpagenum.strMergeNum("All", true));
            // Spaces around and inside the range are dropped.
            Assert.Equal("2-4", Fpagenum.strRemoveTrim(" 2 - 4 ", false));
        }

        [Fact]
        public void PageSelectionKeepsNamedPagesWithinTheCount()
        {
            Assert.Null(Fpagenum.GetPage("", 5, Tips));
            Assert.Null(Fpagenum.GetPage("All", 5, Tips));
            Assert.Null(Fpagenum.GetPage(Tips, 5, Tips));
            // Null means all pages. Otherwise the pages of every group come back as one sorted
            // list without duplicates, so 4,2-3;3 gives 2, 3, 4.
            Assert.Equal(new List<int> { 2, 3, 4 }, Fpagenum.GetPage("4,2-3;3", 5, Tips));
            // Pages past the count of 5 are dropped, and a selection lying wholly past it gives an
            // empty list, not null.
            Assert.Equal(new List<int> { 2 }, Fpagenum.GetPage("2,9", 5, Tips));
            Assert.Empty(Fpagenum.GetPage("7-9", 5, Tips));
        }

        [Fact]
        public void TheComplementListsThePagesToDelete()
        {
            // Returns the pages of 1 to 5 that are not kept, so keeping 2-3 gives 1,4-5.
            Assert.Equal("1,4-5", Fpagenum.numberDeduction("2-3", Tips, 5));
            Assert.Equal("", Fpagenum.numberDeduction("1-5", Tips, 5));
            Assert.Equal("", Fpagenum.numberDeduction("", Tips, 5));
            // Kept pages past the count are ignored, so keeping 4-6 of 5 pages gives 1-3.
            Assert.Equal("1-3", Fpagenum.numberDeduction("4-6", Tips, 5));
            Assert.Equal("", Fpagenum.numberDeduction("6-7", Tips, 5));
        }

        [Fact]
        public void IntervalsAndOddEvenPagesNameTheSplitFiles()
        {
            // Names the chunk that starts at the given page with the given size, cut at the page
            // count: start 9, size 3, 10 pages gives 9-10, and a start past the count gives an
            // empty name.
            Assert.Equal("1-3", Fpagenum.analyzeInterval(1, 10, 3));
            Assert.Equal("9-10", Fpagenum.analyzeInterval(9, 10, 3));
            Assert.Equal("10", Fpagenum.analyzeInterval(10, 10, 3));
            Assert.Equal("", Fpagenum.analyzeInterval(11, 10, 3));
            // Returns the page only when its parity matches the flag, with true meaning odd.
            Assert.Equal("3", Fpagenum.analyzeOddEven(3, true));
            Assert.Equal("", Fpagenum.analyzeOddEven(4, true));
            Assert.Equal("4", Fpagenum.analyzeOddEven(4, false));
        }

        [Fact]
        public void SettingsRoundTripThroughSystemIni()
        {
            string file = Path.Combine(Application.StartupPath, "system.ini");
            string saved = File.ReadAllText(file);
            try
            {
                // Written through one spelling of the file name and read back through another, so
                // both must lead to the same system.ini.
                new ini_config("\\system.ini").write_ini("setup", "a.pdf|b.pdf", ".\\system.ini");
                Assert.Equal("a.pdf|b.pdf", ini_config.read_ini("setup", "system.ini"));
                Assert.Equal("en-us", ini_config.read_ini("language", ".\\system.ini"));
                // A missing key and a missing file both read as an empty string.
                Assert.Equal("", ini_config.read_ini("no such key", ".\\system.ini"));
                Assert.Equal("", ini_config.read_ini("language", ".\\missing.ini"));
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void LanguageTextsFallBackToEnglish()
        {
            string english = GetINI.Language_Load("en-us", "common", "apptips");
            Assert.NotEqual("", english);
            // Language names match regardless of case, and a null name, an unknown name and zh-HK
            // all fall back to the English text.
            Assert.Equal(english, GetINI.Language_Load("EN-US", "common", "apptips"));
            Assert.Equal(english, GetINI.Language_Load(null, "common", "apptips"));
            Assert.Equal(english, GetINI.Language_Load("fr-fr", "common", "apptips"));
            Assert.Equal(english, GetINI.Language_Load("zh-HK", "common", "apptips"));
            Assert.Equal("", GetINI.Language_Load("en-us", "common", "no such key"));
            Assert.Equal("a.pdf was opened", GetINI.strReplace("{0} was opened", "{0}", "a.pdf"));
        }

        [Fact]
        public void AWrongRegistrationCodeLeavesTheTrial()
        {
            string file = Path.Combine(Application.StartupPath, "system.ini");
            string saved = File.ReadAllText(file);
            try
            {
                Assert.False(new reg().Is_Reg());
                // The write of a wrong code itself reports success, yet Is_Reg must stay false
                // afterwards.
                Assert.True(new reg().write_reg_code("WRONG-CODE"));
                Assert.False(new reg().Is_Reg());
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void FileTypesMapToTheirCategories()
        {
            // The type follows the extension of the name passed in, regardless of case and of the
            // item's own file, and an empty name gives UnKnow.
            ItemInfomation info = new ItemInfomation("a.pdf");
            Assert.Equal(FileTypeDefine.Excel, info.GetFileExtension("a.XLS"));
            Assert.Equal(FileTypeDefine.WORD, info.GetFileExtension("a.doc"));
            Assert.Equal(FileTypeDefine.PPT, info.GetFileExtension("a.ppt"));
            Assert.Equal(FileTypeDefine.Image, info.GetFileExtension("a.jpg"));
            Assert.Equal(FileTypeDefine.Image, info.GetFileExtension("a.tif"));
            Assert.Equal(FileTypeDefine.PDF, info.GetFileExtension("a.pdf"));
            Assert.Equal(FileTypeDefine.UnKnow, info.GetFileExtension(""));
        }
    }
}

/*
 * Tests the language-file reader Lang against .lng files written to a temporary folder for each
 * test instance; Dispose deletes the folder. Version is the header every file starts with. It
 * stops just before the langid value, so each test appends its own quoted ID. The tests cover the
 * parsing rules, merging with an override file, refusal of bad files with reasons written to the
 * error file, choosing a file by Options.LangID, localizing forms, and dumping forms in a format
 * Init reads back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using SendLaterHelper.FormControls;
using SendLaterHelper.Forms;
using Xunit;

namespace SendLaterHelper.Tests
{
    public class LangTests : IDisposable
    {
        private const string Version = "[version]\nsignature = \"braveBex.LangLngFile\"\nlang = \"Test\"\nlangid = ";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "LangTests" + Guid.NewGuid().ToString("N"));

        public LangTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(m_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Notes the error file's length, runs the action, then returns only the text appended
        /// since, or an empty string if no error file exists.
        /// </summary>
        private static string NewErrors(Action action)
        {
            string err = Path.Combine(Globals.GetAppLogPath(), "SendLaterHelper.err");
            long length = File.Exists(err) ? new FileInfo(err).Length : 0;
            action();
            return File.Exists(err) ? StartTests.ReadFrom(err, length) : "";
        }

        [Fact]
        public void Init_ReadsQuotesCommentsRepeatedKeysAndFormats()
        {
            var lang = new Lang();
            // The asserts below trace the parsing rules. Keys are looked up without regard to
            // case, and a doubled quote inside quotes gives one quote. Inside quotes, ';' and an
            // apostrophe are kept, while a comment after the closing quote is dropped. The first
            // of two equal keys wins, and a key in an earlier globals section wins over one in a
            // later section. An unquoted value is not taken, so looking it up returns the key
            // itself.
            Assert.True(lang.Init(Write("t.lng", Version + "\"XX\"\n; comment\n[Main]\nglobals = \"a, b\"\n" +
                "[Main.a]\nquoted = \"Say \"\"hi\"\"\" ; comment\napostrophe = \"It's ; kept\" ' comment\n" +
                "twice = \"first\"\ntwice = \"second\"\nformat = \"%s has %d\\tfiles\"\nunquoted = x\n" +
                "[Main.b]\nquoted = \"from b\"\nonly_b = \"b\"\n"), "Main"));

            Assert.Equal("XX", lang.LangID);
            Assert.Equal("Say \"hi\"", lang["QUOTED"]);
            Assert.Equal("It's ; kept", lang["apostrophe"]);
            Assert.Equal("first", lang["twice"]);
            Assert.Equal("b", lang["only_b"]);
            // %s and %d are filled in order from the extra indexer arguments, and \t becomes a
            // tab: "t.lng" and 3 give "t.lng has 3<tab>files".
            Assert.Equal("t.lng has 3\tfiles", lang["format", "t.lng", 3]);
            Assert.Equal("unquoted", lang["unquoted"]);
        }

        [Fact]
        public void Init_MergesTheOverrideFileOfTheSameLangid()
        {
            string main = Version + "\"XX\"\n[Main]\nglobals = \"a\"\nforms = \"F\"\n[Main.a]\nkept = \"base\"\nreplaced = \"base\"\n[Main.F]\nx = \"base\"\ny = \"base\"\n";
            string path = Write("t.lng", main);
            // The override file is the main path with "_" appended. Its keys replace or add to
            // those of the global and form sections, and its forms list may name a form the main
            // file lacks (G).
            Write("t.lng_", Version + "\"XX\"\n[Main]\nglobals = \"a\"\nforms = \"F, G\"\n[Main.a]\nreplaced = \"over\"\nadded = \"over\"\n[Main.F]\ny = \"over\"\n[Main.G]\n.Text = \"g\"\n");
            var lang = new Lang();
            Assert.True(lang.Init(path, "Main"));
            Assert.Equal(new[] { "base", "over", "over" }, new[] { lang["kept"], lang["replaced"], lang["added"] });

            var form = Ui.Run(() =>
            {
                var f = new Form { Name = "F" };
                f.Controls.Add(new Label { Name = "x" });
                f.Controls.Add(new Label { Name = "y" });
                lang.LocalizeForm(f);
                return f;
            });
            // Only y is overridden in [Main.F]; x keeps the base text.
            Assert.Equal(new[] { "base", "over" }, Ui.Run(() => form.Controls.Cast<Control>().Select(c => c.Text).ToArray()));
            Assert.Equal("g", Ui.Run(() => { var g = new Form { Name = "G" }; lang.LocalizeForm(g); return g.Text; }));

            // An override with a different langid is ignored, so replaced falls back to the base
            // text.
            Write("t.lng_", Version + "\"YY\"\n[Main]\nglobals = \"a\"\n[Main.a]\nreplaced = \"other\"\n");
            Assert.True(lang.Init(path, "Main"));
            Assert.Equal("base", lang["replaced"]);
        }

        [Fact]
        public void Init_RefusesBadFiles_WithTheReasonInTheErrFile()
        {
            var lang = new Lang();
            // Each bad file makes Init return false and append its reason to the error file.
            Assert.Contains("has no(or wrong) signature", NewErrors(() => Assert.False(lang.Init(
                Write("sig.lng", "[version]\nsignature = \"other\"\nlangid = \"XX\"\nlang = \"X\"\n[Main]\nglobals = \"a\"\n[Main.a]\n"), "Main"))));
            Assert.Contains("has no [Main] section", NewErrors(() => Assert.False(lang.Init(Write("main.lng", Version + "\"XX\"\n"), "Main"))));
            // A form named in the forms list without a section of its own also fails the load.
            Assert.Contains("Error readig section [Main.F]", NewErrors(() => Assert.False(lang.Init(
                Write("form.lng", Version + "\"XX\"\n[Main]\nglobals = \"a\"\nforms = \"F\"\n[Main.a]\n"), "Main"))));
            // After the failed loads, a lookup returns the key itself.
            Assert.Equal("key", lang["key"]);
        }

        [Fact]
        public void InitEx_ChoosesTheFileByTheStoredLangid_AndRemembersIt()
        {
            const string key = @"HKEY_CURRENT_USER\Software\braveBex\SendLater";
            // Keeps the current LANG and LANG_ registry values so the finally block can restore or
            // remove them after the test changes Options.
            object oldId = Registry.GetValue(key, "LANG", null), oldFile = Registry.GetValue(key, "LANG_", null);
            try
            {
                Write("en.lng", Version + "\"EN\"\n[Main]\nglobals = \"a\"\n[Main.a]\nhello = \"Hello\"\n");
                Write("de.lng", Version + "\"DE\"\n[Main]\nglobals = \"a\"\n[Main.a]\nhello = \"Hallo\"\n");
                // A file with the wrong signature in the folder must not stop the search.
                Write("bad.lng", "[version]\nsignature = \"other\"\n");

                var lang = new Lang();
                Options.LangID = "DE";
                Options.LangFilename = "";
                // With no stored file name, InitEx picks the file whose langid matches
                // Options.LangID and stores that file's name.
                Assert.True(lang.InitEx(m_dir, "Main"));
                Assert.Equal("Hallo", lang["hello"]);
                Assert.Equal("de.lng", Options.LangFilename);

                // A stored file whose langid differs from Options.LangID is passed over; the
                // matching file is found again and its name replaces the stored one.
                Options.LangFilename = "en.lng";
                Assert.True(lang.InitEx(m_dir, "Main"));
                Assert.Equal("DE", lang.LangID);
                Assert.Equal("de.lng", Options.LangFilename);

                Options.LangID = "FR";
                // No file has langid FR, so InitEx fails.
                Assert.False(lang.InitEx(m_dir, "Main"));
            }
            finally
            {
                using (RegistryKey product = Registry.CurrentUser.OpenSubKey(@"Software\braveBex\SendLater", true))
                {
                    if (oldId == null) product.DeleteValue("LANG", false); else product.SetValue("LANG", oldId);
                    if (oldFile == null) product.DeleteValue("LANG_", false); else product.SetValue("LANG_", oldFile);
                }
            }
        }

        [Fact]
        public void LocalizeForm_GivesTheWizardItsCaptionTextsPositionsAndStepNames()
        {
            try
            {
                // Keys with a leading dot set the form itself, and ClientSize "Width=700" changes
                // only the width. Control keys follow the control path (panel1.btnHelp), with an
                // optional property after it (Left). The test expects lang.rdStep1 to become the
                // first entry in lstWizzardSteps.
                string file = Write("de.lng", Version + "\"DE\"\n[SendLaterHelper]\nglobals = \"t\"\nforms = \"FormWizard\"\n" +
                    "[SendLaterHelper.t]\n[SendLaterHelper.FormWizard]\n.Text = \"Assistent\"\n.ClientSize = \"Width=700\"\n" +
                    "panel1.btnHelp = \"Hilfe\"\npanel1.btnHelp.Left = \"20\"\nlang.rdStep1 = \"Standardzeit\"\n");
                Ui.Run(() =>
                {
                    // Inside Ui.Run: the first use of Ui loads en.lng into Globals.Lang.
                    Assert.True(Globals.Lang.Init(file, "SendLaterHelper"));
                    // The asserts expect FormWizard to localize itself from Globals.Lang when it
                    // is built.
                    var wizard = new FormWizard();
                    Assert.Equal("Assistent", wizard.Text);
                    Assert.Equal(700, wizard.ClientSize.Width);
                    var help = Ui.Find<Button>(wizard, "btnHelp");
                    Assert.Equal("Hilfe", help.Text);
                    Assert.Equal(20, help.Left);
                    Assert.Equal("Standardzeit", Ui.Find<WizzardSteps>(wizard, "lstWizzardSteps").Items[0]);
                    wizard.Close();
                });
            }
            finally
            {
                // Puts en.lng back so later tests on the shared Globals.Lang see the usual
                // strings.
                Globals.Lang.Init(Path.Combine(Ui.BinDir, "en.lng"), "SendLaterHelper");
            }
        }

        [Fact]
        public void DumpForms_WritesEachLocalizedForm_InTheFormatInitReadsBack()
        {
            // [Main.a] comes before [Main] here, and Init still accepts the file. The dumpforms
            // key added below makes LocalizeForm write the form to the log folder.
            const string main = "\"XX\"\n[Main.a]\n[Main]\nglobals = \"a\"\nforms = \"DumpForm\"\n";
            Func<Form> newForm = () =>
            {
                var form = new Form { Name = "DumpForm", Text = "Dump" };
                var panel = new Panel { Name = "panel1", Bounds = new Rectangle(5, 6, 200, 100) };
                // The text holds a line break, quotes and a backslash, so the round trip checks
                // that the dump escapes what Init unescapes.
                panel.Controls.Add(new Label { Name = "label1", Text = "Line one\r\nsaid \"hi\" \\ back", Bounds = new Rectangle(7, 8, 90, 30) });
                form.Controls.Add(panel);
                return form;
            };

            var lang = new Lang();
            Assert.True(lang.Init(Write("dump.lng", Version + main + "dumpforms = \"1\"\n[Main.DumpForm]\n"), "Main"));
            Ui.Run(() => lang.LocalizeForm(newForm()));
            // LocalizeForm wrote this file because dumpforms was set, naming it after the form.
            string dump = File.ReadAllText(Path.Combine(Globals.GetAppLogPath(), "DumpForm.lng"));

            // Init succeeds only if the dump supplies the section for DumpForm, since the forms
            // list names that form.
            Assert.True(lang.Init(Write("back.lng", Version + main + dump), "Main"));
            Ui.Run(() =>
            {
                var form = newForm();
                var label = Ui.Find<Label>(form, "label1");
                // Clears everything the dump recorded, so the asserts pass only if LocalizeForm
                // restores it from the file.
                label.Text = "";
                label.Bounds = Rectangle.Empty;
                form.Text = "";
                lang.LocalizeForm(form);
                Assert.Equal("Dump", form.Text);
                Assert.Equal("Line one\r\nsaid \"hi\" \\ back", label.Text);
                Assert.Equal(new Rectangle(7, 8, 90, 30), label.Bounds);
            });
        }
    }
}

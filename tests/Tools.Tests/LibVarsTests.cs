/*
 * Exercises the LibVars store: loading and saving records in the [=], [//] and [n] format, reading
 * values and comments with Get, writing them with Set, and filling [#Name#] placeholders with
 * Replace and ReplaceFile. TempFile gives each test its own temp file, written only when text is
 * passed. The tests fix edge cases such as empty values reading as null, a missing file loading as
 * success without clearing entries, and a failed ReplaceFile reporting through LastError.
 */
using System.IO;
using Xunit;

namespace Tools.Tests
{
    public class LibVarsTests
    {
        static string TempFile(string text = null)
        {
            string path = Path.GetTempFileName();
            if (text != null) File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void LoadGetSetSaveRoundTripKeepsComments()
        {
            // Records end with [n], and the line breaks after it may be \r\n or \n.
            string path = TempFile("Host[=]localhost[//]the server[n]\r\nPort[=]22[n]\n");
            var vars = new LibVars.LibVars();
            Assert.True(vars.Load(path));
            Assert.Equal("localhost", vars.Get("Host"));
            Assert.Equal("the server", vars.Get("Host", "comment"));
            Assert.Equal("22", vars.Get("Port"));

            vars.Set("Port", "2222");
            // Setting only the comment leaves User without a value, so after reloading its value
            // is null while its comment survives.
            vars.Set("User", "me", "comment");
            vars.Save(path);

            var again = new LibVars.LibVars();
            // Loading only reads: a file that another reader shares for reading alone still loads.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.True(again.Load(path));
            Assert.Equal("2222", again.Get("Port"));
            Assert.Equal("the server", again.Get("Host", "comment"));
            Assert.Null(again.Get("User"));
            Assert.Equal("me", again.Get("User", "comment"));
        }

        [Fact]
        public void RecordAndCommentParsingRules()
        {
            var vars = new LibVars.LibVars();
            // Cases in order: an empty value, a comment with no value, a bare // that is not a
            // separator, and a second [//] in one record.
            vars.Load(TempFile("Empty[=][n]\nOnlyComment[=][//]why[n]\nShort[=]a//[n]\nTwice[=]v[//]c1[//]c2[n]\n"));
            Assert.Null(vars.Get("Empty"));
            Assert.Null(vars.Get("OnlyComment"));
            Assert.Equal("why", vars.Get("OnlyComment", "comment"));
            Assert.Equal("a//", vars.Get("Short"));
            Assert.Equal("v", vars.Get("Twice"));
            // With two [//] markers the value still reads "v", but the record is expected to have
            // no comment at all.
            Assert.Null(vars.Get("Twice", "comment"));
            Assert.Null(vars.Get("Missing"));
        }

        [Fact]
        public void LoadOfMissingFileSucceedsAndKeepsVars()
        {
            var vars = new LibVars.LibVars();
            vars.Set("Kept", "1");
            // A missing file counts as a successful load and leaves what Set stored before.
            Assert.True(vars.Load(Path.Combine(Path.GetTempPath(), "no-such-config.txt")));
            Assert.Equal("1", vars.Get("Kept"));
        }

        [Fact]
        public void ReplaceFillsKnownPlaceholdersInOnePass()
        {
            var vars = new LibVars.LibVars();
            vars.Set("Dir", "/opt/[#Name#]");
            vars.Set("Name", "app");
            vars.Set("File", "[#Name#].txt [#Unknown#]");
            vars.Set("Link", "[#Dir#]");
            // Every placeholder is filled from the values as they stood before the call, whatever
            // the order of Set: Dir gets "app" from Name, but Link receives Dir's old text
            // "/opt/[#Name#]" and is not filled again, while the unknown placeholder stays as
            // written.
            vars.Replace();
            Assert.Equal("/opt/app", vars.Get("Dir"));
            Assert.Equal("app.txt [#Unknown#]", vars.Get("File"));
            Assert.Equal("/opt/[#Name#]", vars.Get("Link"));
        }

        [Fact]
        public void ReplaceFileWritesFilledTemplateAndFailsOnMissingOne()
        {
            var vars = new LibVars.LibVars();
            vars.Set("Name", "world");
            string template = TempFile("Hello [#Name#], [#Name#]! [#Other#]");
            string result = TempFile();
            // Every occurrence of a known placeholder is filled, and unknown ones are copied
            // unchanged.
            Assert.True(vars.ReplaceFile(template, result));
            Assert.Equal("Hello world, world! [#Other#]", File.ReadAllText(result));

            string missing = Path.Combine(Path.GetTempPath(), "no-such-template.txt");
            Assert.False(vars.ReplaceFile(missing, result));
            // A missing template returns false, and LastError is expected to mention its path.
            Assert.Contains(missing, vars.LastError);
        }
    }
}

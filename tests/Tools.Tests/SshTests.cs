/*
 * Drives the Ssh client against a local sshd and checks the effects directly in the same machine's
 * filesystem. Local makes client-side files in a unique temp folder, and Remote makes a unique
 * folder in the test user's home and gives it to that user. The client receives only the folder
 * name, taken relative to the login folder, while the test checks the absolute path. Shell runs
 * setup through bash and fails the test on a non-zero exit. Failed connections are expected to
 * yield false or 0 with a log entry instead of an exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// Runs each call of the Ssh library against the local sshd that tests/sshd.sh starts
    /// (127.0.0.1:22222, user sshtest); the server side is checked in the user's home folder.
    /// </summary>
    public class SshTests
    {
        const string Home = "/home/sshtest";
        /// <summary>
        /// Each call returns a new client for the local test account.
        /// </summary>
        static Ssh.Ssh Server() { return new Ssh.Ssh("127.0.0.1", 22222, "sshtest", "sshtest-pw"); }

        static string Local(string name, string text = null)
        {
            // The name may include subfolders, as in "site/a.txt", and the folder holding the file
            // is created either way; without text only the folder exists.
            string path = Path.Combine(Path.GetTempPath(), "ssh-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (text != null) File.WriteAllText(path, text);
            return path;
        }

        // Creates a folder in the test user's home, owned by that user.
        static string Remote(string name)
        {
            string path = Path.Combine(Home, name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            // The folder is created by the test process, so ownership must pass to the ssh user
            // before the server can write or delete in it.
            Process.Start("chown", "-R sshtest " + path).WaitForExit();
            return path;
        }

        [Fact]
        public void WaitingConnectionIsTrueOnlyWhenTheServerAnswers()
        {
            Assert.True(Server().WaitingConnection(3));
            var closed = new Ssh.Ssh("127.0.0.1", 1, "sshtest", "sshtest-pw");
            // Port 1 has no listener, so waiting 0 seconds must fail and log a line naming the
            // wait.
            Assert.False(closed.WaitingConnection(0));
            Assert.Contains("Ждем 0", closed.Logs);
        }

        [Fact]
        public void FailedConnectionGivesFalseAndALogEntry()
        {
            var closed = new Ssh.Ssh("127.0.0.1", 1, "sshtest", "sshtest-pw");
            Assert.False(closed.UploadFile(Local("a.txt", "a"), "a.txt"));
            Assert.Contains("Ошибка", closed.Logs);
            // A failed connection gives a count of 0 rather than an exception.
            Assert.Equal(0, closed.CountItemFolder("."));
            Assert.Contains("Ошибка", closed.Logs);
        }

        [Fact]
        public void UploadFileAndDownloadFile()
        {
            string remote = Remote("files");
            var ssh = Server();
            Assert.True(ssh.UploadFile(Local("up.txt", "uploaded"), Path.GetFileName(remote) + "/up.txt"));
            Assert.Equal("uploaded", File.ReadAllText(remote + "/up.txt"));

            File.WriteAllText(remote + "/down.txt", "downloaded");
            // The local file starts longer than the download, so the equality check below shows it
            // is replaced, with no old tail left over.
            string saved = Local("down.txt", "an older and longer local file");
            Assert.True(ssh.DownloadFile(Path.GetFileName(remote) + "/down.txt", saved));
            Assert.Equal("downloaded", File.ReadAllText(saved));
        }

        [Fact]
        public void UploadFolderKeepsTheNestedTree()
        {
            string site = Path.GetDirectoryName(Local("site/a.txt", "a"));
            Directory.CreateDirectory(site + "/sub/deep");
            File.WriteAllText(site + "/sub/b.txt", "b");
            File.WriteAllText(site + "/sub/deep/c.txt", "c");
            string remote = Remote("dest");

            // The folder itself is placed under the destination, so its files land under dest/site
            // with the nesting kept.
            Assert.True(Server().UploadFolder(site, Path.GetFileName(remote)));
            Assert.Equal("a", File.ReadAllText(remote + "/site/a.txt"));
            Assert.Equal("b", File.ReadAllText(remote + "/site/sub/b.txt"));
            Assert.Equal("c", File.ReadAllText(remote + "/site/sub/deep/c.txt"));
        }

        [Fact]
        public void CommandsRunOnTheServer()
        {
            string remote = Remote("exec");
            var ssh = Server();
            Assert.True(ssh.NohupExecCommand("touch " + remote + "/nohup.txt"));
            // The nohup command returns before its work is done, so the test polls up to 50 times
            // at 100 ms, about 5 seconds.
            for (int i = 0; i < 50 && !File.Exists(remote + "/nohup.txt"); i++) Thread.Sleep(100);
            Assert.True(File.Exists(remote + "/nohup.txt"));

            Assert.True(ssh.ExecCommand("sh -c 'echo exec-ok; uname -s'"));
            // Result holds the command's standard output exactly, with each line's newline, and
            // expects a Linux server.
            Assert.Equal("exec-ok\nLinux\n", ssh.Result);
        }

        [Fact]
        public void LimitRemoteFolderKeepsTheNewestFolders()
        {
            string remote = Remote("limit");
            for (int i = 1; i <= 4; i++)
            {
                Directory.CreateDirectory(remote + "/v" + i);
                // Ages are i − 10 hours, so v1 is 9 hours old and v4 is 6 hours old; keeping 2
                // leaves v3 and v4.
                Directory.SetLastWriteTime(remote + "/v" + i, DateTime.Now.AddHours(i - 10));
            }
            Assert.True(Server().LimitRemoteFolder(Path.GetFileName(remote), 2));
            // GetDirectories gives no set order, so the names are sorted before comparing.
            Assert.Equal(new[] { "v3", "v4" }, Array.ConvertAll(Directory.GetDirectories(remote), d => Path.GetFileName(d)).OrderedCopy());
        }

        [Fact]
        public void LimitRemoteFolderDeletesNamesInTheSetEncoding()
        {
            string remote = Remote("limit1251");
            // "старая" in windows-1251, older than "new"
            string old = remote + "/$'\\xf1\\xf2\\xe0\\xf0\\xe0\\xff'";
            // The $'...' form is bash quoting for raw bytes, and touch makes that folder two hours
            // older than "new".
            Shell("mkdir " + old + " " + remote + "/new && touch -d '-2 hours' " + old + " && chown -R sshtest " + remote);
            var ssh = Server();
            ssh.Encoding = "windows-1251";
            string name = Path.GetFileName(remote);
            // Both names must be listed correctly in the set encoding before limiting, and keeping
            // 1 must delete the older folder.
            Assert.Equal(2, ssh.CountItemFolder(name, "folders"));
            Assert.True(ssh.LimitRemoteFolder(name, 1));
            Assert.Equal(1, ssh.CountItemFolder(name, "folders"));
        }

        [Fact]
        public async Task LimitRemoteFolderGivesUpWhenTheMarkerNeverAppears()
        {
            string remote = Remote("nomarker");
            Directory.CreateDirectory(remote + "/old");
            Directory.CreateDirectory(remote + "/new");
            Directory.SetLastWriteTime(remote + "/old", DateTime.Now.AddHours(-2));
            var ssh = Server();
            // The marker is never written, so with a 1-second timeout the call must give up and
            // return false.
            ssh.Timeout = 1;
            // The login folder is read-only, so the marker result.txt cannot be written there.
            Shell("chmod 555 " + Home);
            try
            {
                var call = Task.Run(() => ssh.LimitRemoteFolder(Path.GetFileName(remote), 1));
                // The 60-second delay keeps a hung call from stalling the run; it fails the Same
                // check instead.
                Assert.Same(call, await Task.WhenAny(call, Task.Delay(60000)));
                Assert.False(await call);
            }
            finally { Shell("chmod 755 " + Home); }
        }

        static void Shell(string command)
        {
            // The command is wrapped in double quotes to reach bash as one argument, so it must
            // not itself contain double quotes.
            var p = Process.Start(new ProcessStartInfo("bash", "-c \"" + command + "\"") { UseShellExecute = false });
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        [Fact]
        public void CountItemFolderCountsFilesFoldersAndAll()
        {
            string remote = Remote("count");
            Directory.CreateDirectory(remote + "/d1");
            Directory.CreateDirectory(remote + "/d2");
            foreach (string f in new[] { "f1", "f2", "f3" }) File.WriteAllText(remote + "/" + f, f);
            var ssh = Server();
            string name = Path.GetFileName(remote);
            Assert.Equal(3, ssh.CountItemFolder(name, "files"));
            Assert.Equal(2, ssh.CountItemFolder(name, "folders"));
            // 3 files plus 2 folders; with no kind given, all 5 entries are counted.
            Assert.Equal(5, ssh.CountItemFolder(name));
        }
    }

    static class ArrayExtensions
    {
        /// <summary>
        /// Sorts a clone so the caller's array keeps its order.
        /// </summary>
        public static string[] OrderedCopy(this string[] items) { var copy = (string[])items.Clone(); Array.Sort(copy); return copy; }
    }
}

/*
 * Tests run a built Updater.exe under mono as a separate process, each against a fresh temporary
 * install folder. The folder holds a copy of the Updater, a shell script standing in for the
 * editor, and an UpdateFile.zip that each test fills. MakeInstallFolder builds that folder, Add
 * writes text entries into the archive, and RunUpdater starts the Updater there; each test then
 * checks the resulting files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

// The Updater walks every process by name; a process of another test that ends meanwhile would stop it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalmeTor.Tests
{
    public class UpdaterTests
    {
        static string MakeInstallFolder(Action<ZipArchive> fill)
        {
            // The GUID parent gives each run its own folder, and the extra "app" level leaves a
            // parent directory where an entry escaping the folder would land.
            string dir = Path.Combine(Path.GetTempPath(), "upd_" + Guid.NewGuid().ToString("N"), "app");
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater.exe"), Path.Combine(dir, "Updater.exe"));
            // The editor that the Updater restarts: here a script that leaves a mark when it runs.
            string editor = Path.Combine(dir, "GalraNo.exe");
            File.WriteAllText(editor, "#!/bin/sh\ntouch \"$(dirname \"$0\")/started\"\n");
            // The script needs the execute bit to be launched, so this setup relies on a Unix
            // shell and chmod.
            Process.Start("chmod", "+x \"" + editor + "\"").WaitForExit();
            using (ZipArchive zip = ZipFile.Open(Path.Combine(dir, "UpdateFile.zip"), ZipArchiveMode.Create))
                fill(zip);
            return dir;
        }

        static void Add(ZipArchive zip, string name, string text)
        {
            using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
                w.Write(text);
        }

        static void RunUpdater(string dir)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "Updater.exe") + "\"")
            {
                UseShellExecute = false,
                WorkingDirectory = dir
            };
            // With this setting, mono tolerates Windows-style separators and letter-case
            // differences in paths.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // If the Updater is still running after 60 seconds, WaitForExit returns false and the
            // test fails.
            using (Process p = Process.Start(info))
                Assert.True(p.WaitForExit(60000), "Updater did not end");
        }

        [Fact]
        public void ExtractsTheUpdateDeletesTheZipAndRestartsTheEditor()
        {
            string dir = MakeInstallFolder(zip =>
            {
                Add(zip, "GalraNo.exe.config", "new config");
                Add(zip, "Data/level.txt", "level");
            });
            RunUpdater(dir);
            Assert.Equal("new config", File.ReadAllText(Path.Combine(dir, "GalraNo.exe.config")));
            Assert.Equal("level", File.ReadAllText(Path.Combine(dir, "Data", "level.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "UpdateFile.zip")));
            // The "started" mark exists only if the script actually ran.
            Assert.True(File.Exists(Path.Combine(dir, "started")), "the editor was not started again");
        }

        [Fact]
        public void SkipsEntriesThatResolveOutsideItsFolder()
        {
            string dir = MakeInstallFolder(zip =>
            {
                Add(zip, "../outside.txt", "evil");
                Add(zip, "inside.txt", "ok");
            });
            RunUpdater(dir);
            // "../outside.txt" would resolve to this parent of the install folder.
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(dir), "outside.txt")));
            Assert.Equal("ok", File.ReadAllText(Path.Combine(dir, "inside.txt")));
        }
    }
}

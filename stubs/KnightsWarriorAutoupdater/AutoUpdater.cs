// Stand-in for the KnightsWarriorAutoupdater library, which no package registry serves.
// Update() reads the address of an update list from AutoUpdater.config beside the program; each
// line of that list is "name version address". Every listed file that is absent, or whose file
// version is older, is downloaded and put in place, and the file it replaces is kept as name.bak.
// RollBack() puts those backups back. With no AutoUpdater.config, nothing is done.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace KnightsWarriorAutoupdater
{
    public interface IAutoUpdater
    {
        void Update();
        void RollBack();
    }

    public class AutoUpdater : IAutoUpdater
    {
        private List<string> backups = new List<string>();

        public void Update()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string config = Path.Combine(folder, "AutoUpdater.config");
            if (!File.Exists(config))
                return;
            List<string> downloads = new List<string>();
            try
            {
                using (WebClient client = new WebClient())
                {
                    string list = client.DownloadString(File.ReadAllText(config).Trim());
                    foreach (string line in list.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] item = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        string file = Path.Combine(folder, item[0]);
                        if (File.Exists(file) && new Version(item[1]) <= FileVersion(file))
                            continue;
                        client.DownloadFile(item[2], file + ".download");
                        downloads.Add(file);
                    }
                }
                // Files are only replaced once every download has arrived.
                foreach (string file in downloads)
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file + ".bak");
                        File.Move(file, file + ".bak");
                        backups.Add(file);
                    }
                    File.Move(file + ".download", file);
                }
            }
            catch (Exception)
            {
                // Runs on a background thread, where an escaping exception would end the program.
                foreach (string file in downloads)
                    File.Delete(file + ".download");
                RollBack();
            }
        }

        public void RollBack()
        {
            foreach (string file in backups)
            {
                File.Delete(file);
                File.Move(file + ".bak", file);
            }
            backups.Clear();
        }

        private static Version FileVersion(string file)
        {
            Version version;
            return Version.TryParse(FileVersionInfo.GetVersionInfo(file).FileVersion, out version) ? version : new Version(0, 0);
        }
    }
}

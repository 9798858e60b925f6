// Stand-in for the vendor's installer, which the update server stand-in serves at setup.json's
// download link and the program starts once the download is done. It installs nothing: it appends
// one line to $UPDATE_INSTALLER_LOG (default ~/update-installer.log) with the file it was started
// as, its arguments and the version it carries, and exits.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

internal static class Installer
{
    private static void Main(string[] args)
    {
        string log = Environment.GetEnvironmentVariable("UPDATE_INSTALLER_LOG");
        if (string.IsNullOrEmpty(log))
        {
            log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "update-installer.log");
        }
        Assembly self = Assembly.GetEntryAssembly();
        File.AppendAllText(log, DateTime.Now.ToString("s") + " started as " + string.Join(" ", args.Prepend(self.Location))
            + ": installer for version " + self.GetName().Version.ToString(3) + Environment.NewLine);
    }
}

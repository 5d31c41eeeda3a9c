// Stand-in for the Windows shell's shortcut object (IShellLink), which is not available here.
// Save() writes the link's fields as a small text file at the link path, so AppInstall's
// File.Exists check sees the shortcut.
using System.IO;

namespace GallaRen.Install
{
    public class ShellShortcut
    {
        private readonly string linkPath;

        public string Path { get; set; }
        public string Arguments { get; set; }
        public string Description { get; set; }
        public string WorkingDirectory { get; set; }

        public ShellShortcut(string linkPath)
        {
            this.linkPath = linkPath;
        }

        public void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(linkPath)));
            File.WriteAllLines(linkPath, new[]
            {
                "[Shortcut]",
                "Path=" + Path,
                "Arguments=" + Arguments,
                "Description=" + Description,
                "WorkingDirectory=" + WorkingDirectory
            });
        }
    }
}

// Stand-in for Windows Script Host's WshShell (COM, not on Mono): CreateShortcut returns a shortcut
// whose Save writes, at its path, a plain text file with its target, arguments and working folder.
// The .lnk format is not rebuilt.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut(pathLink);
        }

        private class Shortcut : IWshShortcut
        {
            public Shortcut(string fullName) { this.FullName = fullName; }
            public string FullName { get; }
            public string Arguments { get; set; }
            public string TargetPath { get; set; }
            public string WorkingDirectory { get; set; }
            public void _VtblGap1_7() { }
            public void _VtblGap2_2() { }
            public void _VtblGap3_1() { }

            public void Save()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(this.FullName));
                File.WriteAllLines(this.FullName, new[]
                {
                    "TargetPath=" + this.TargetPath,
                    "Arguments=" + this.Arguments,
                    "WorkingDirectory=" + this.WorkingDirectory,
                });
            }
        }
    }
}

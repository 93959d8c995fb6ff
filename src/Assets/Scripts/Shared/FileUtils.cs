using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Shared
{
    public static class FileUtils
    {
        public static string CombinePath(string root, params string[] parts)
        {
            return Path.Combine(new[] { root }.Concat(parts).ToArray());
        }

        /// <summary>Every file under dir, subfolders included; none when dir doesn't exist.</summary>
        public static IEnumerable<string> GetAllFilesInDirectory(string dir)
        {
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories) : new string[0];
        }

        /// <summary>Writes a password-protected zip holding those of files that exist, each at the zip's root.</summary>
        public static void ZipFile(string outputZip, string password, string[] files)
        {
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.Password = password;
                foreach (string file in files.Where(File.Exists))
                {
                    zip.AddFile(file, "");
                }
                zip.Save(outputZip);
            }
        }

        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>Keeps the file out of the device's cloud backup; the device stand-in has no backup, so this only logs.</summary>
        public static void SetNoBackupFlag(string path)
        {
            Debug.Log("SetNoBackupFlag " + path);
        }
    }
}

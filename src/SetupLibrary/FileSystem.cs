/*
 * Wraps file and folder operations, logging any exception and returning false or an empty string
 * instead of throwing. BackupFiles mirrors a folder tree into another in two passes, and
 * RollbackFiles runs the same copy in the opposite direction.
 */
namespace SetupLibrary
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    class FileSystem
    {
        internal static String GetExeName()
        {
            // The name comes from the running process's main module, which can differ from the
            // assembly location that GetExePath uses.
            return Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
        }

        internal static String GetExePureName()
        {
            return Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName);
        }

        /// <summary>
        /// Joins the executing assembly's directory with exeName, or with this process's own file
        /// name when exeName is null. Returns an empty string on failure.
        /// </summary>
        internal static String GetExePath(String exeName)
        {
            try
            {
                String dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                return exeName == null ? Path.Combine(dir, GetExeName()) : Path.Combine(dir, exeName);
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Get Executable Path Exception, Reason:\n{0}", e.ToString());
            }
            return String.Empty;

        }

        internal static bool CopyFile(String source, String dest, bool overwrite)
        {
            try
            {
                File.Copy(source, dest, overwrite);
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Copy File Exception, Reason:\n{0}", e.ToString());
            }
            return false;
        }

        internal static bool ExistFolder(String folder)
        {
            try
            {
                return Directory.Exists(folder);
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Check Folder Existence Exception, Reason:\n{0}", e.ToString());
            }
            return false;
        }

        internal static bool CreateFolder(String folder, bool deleteExist)
        {
            try
            {
                // With deleteExist false, an existing folder keeps its contents, since
                // CreateDirectory does nothing for a folder that already exists.
                if (Directory.Exists(folder) && deleteExist)
                    Directory.Delete(folder, true);
                Directory.CreateDirectory(folder);
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Create Folder Exception, Reason:\n{0}", e.ToString());
            }
            return false;
        }

        internal static bool DeleteFolder(String folder)
        {
            try
            {
                // A missing folder throws, so this returns false in that case.
                Directory.Delete(folder, true);
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Delete Folder Exception, Reason:\n{0}", e.ToString());
            }
            return false;
        }

        internal static bool EmptyFolder(String folder)
        {
            try
            {
                DirectoryInfo DIFolder = new DirectoryInfo(folder);
                // Files are deleted first, then subfolders recursively, and the folder itself
                // stays. The first item that cannot be deleted stops the rest and gives false.
                foreach (FileInfo file in DIFolder.EnumerateFiles()) file.Delete();
                foreach (DirectoryInfo subDirectory in DIFolder.EnumerateDirectories()) subDirectory.Delete(true);
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Empty Folder Exception, Reason:\n{0}", e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Returns true once both listings succeed, even when single folders or files failed to
        /// copy; those failures are only logged. The target root is not created here, so top-level
        /// files copy only if it already exists.
        /// </summary>
        internal static bool BackupFiles(String sourceFolder, String targetFolder)
        {
            try
            {
                //Now Create all of the directories  
                foreach (string dirPath in Directory.GetDirectories(sourceFolder, "*", SearchOption.AllDirectories))
                {
                    try
                    {
                        // Target paths come from replacing the source prefix: C:\A\sub with source
                        // C:\A and target C:\B becomes C:\B\sub. Folders are made before files so
                        // that each copy has its parent folder.
                        Directory.CreateDirectory(dirPath.Replace(sourceFolder, targetFolder));
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLine(Logger.Loglevel.ERROR, "Backup Directory Exception, Directory: {0} Reason:\n{1}", dirPath, e.ToString());
                    }

                }

                //Copy all the files & Replaces any files with the same name  
                foreach (string newPath in Directory.GetFiles(sourceFolder, "*.*", SearchOption.AllDirectories))
                {
                    try
                    {
                        // Existing target files are overwritten, and files present only in the
                        // target are left alone.
                        File.Copy(newPath, newPath.Replace(sourceFolder, targetFolder), true);
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLine(Logger.Loglevel.ERROR, "Backup File Exception, File: {0}, Reason:\n{1}", newPath, e.ToString());
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Backup Files Exception, Reason:\n{0}", e.ToString());
            }

            return false;
        }

        internal static bool RollbackFiles(String sourceFolder, String targetFolder)
        {
            // Swaps the arguments, copying from targetFolder back into sourceFolder with the same
            // overwrite rule; extra files in sourceFolder are not removed.
            return BackupFiles(targetFolder, sourceFolder);
        }
    }
}

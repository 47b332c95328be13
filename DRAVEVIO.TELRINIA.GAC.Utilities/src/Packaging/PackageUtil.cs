/*
 * Extracts a System.IO.Packaging package into a folder named after the package inside destFolder,
 * removing any old folder first. Before writing anything it checks integrity twice. First, the raw
 * zip entry count minus one must match the package part count. Second, the content parts, not
 * counting relationship and signature parts, must number one fewer than the package-level
 * relationships. It then writes each relationship target whose content type contains "part/" and
 * has a matching zip entry. Each file gets the zip entry's time and loses its read-only flag. Any
 * exception removes the folder again and returns PackageCorrupt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;
using _3S.CoDeSys.Compression.Zip;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Packaging
{
    public class PackageUtil
    {
        public static ExtractPackageResult ExtractFiles(string packagePath, string destFolder)
        {
            string destDir = Path.Combine(destFolder, FileSystemUtil.GetFileNameWithoutExtension(packagePath));

            // Removes any earlier extraction, then pauses for one second before the folder is
            // created again.
            if (Directory.Exists(destDir))
            {
                FileSystemUtil.DeleteDirectory(destDir);
                System.Threading.Thread.Sleep(1000);
            }

            // This runs outside the try, so a failure here reaches the caller as an exception, not
            // as a result value.
            FileSystemUtil.CreateDirectoryWithRetry(destDir);
            try
            {
                
                    // Opened read-only with FileShare.Read.
                    using (Package currentPackage = OpenPackageWithRetry(packagePath))
                    {
                        #region package integrity check
                        // get the package relationship list
                        PackageRelationshipCollection packageRelationshiplist = currentPackage.GetRelationships();
                        //Get the content of the package
                        PackagePartCollection packageContent = currentPackage.GetParts();

                        //Get the package relative physical content and verify the integrity of the package
                        List<ZipEntry> filesInZip = GetPackageFiles(packagePath);

                        // The zip holds [Content_Types].xml, which the Package API does not expose
                        // as a part, so 6 zip entries must match 5 parts. Returning early here
                        // leaves the new destDir in place and empty.
                        if ((filesInZip.Count() - 1) != packageContent.Count())//Exclude 1 content type file added by the zipping
                        {
                            if ((filesInZip.Count() - 1) > packageContent.Count()) // if the no of files is greater
                            {
                                Console.WriteLine(string.Format("Package {0} is corrupt. Additional files found", packagePath));
                                return ExtractPackageResult.PackageCorrupt;
                            }
                            else if ((filesInZip.Count() - 1) < packageContent.Count()) // if the no of files is lesser than expected
                            {
                                Console.WriteLine(string.Format("Package {0} is corrupt. Some files are missing", packagePath));
                                return ExtractPackageResult.PackageCorruptFilesMissing;
                            }
                        }
                        //verify the parts and relationships
                        List<PackagePart> contentParts = new List<PackagePart>();
                        // Keeps only parts that are not relationship or signature parts, so they
                        // can be matched against the package relationships.
                        foreach (PackagePart partInfo in packageContent)
                        {
                            //Ignore package system parts: Those files are addded by the pacakge library while creating the package
                            if (partInfo.ContentType != "application/vnd.openxmlformats-package.relationships+xml"
                                && partInfo.ContentType != "application/vnd.openxmlformats-package.digital-signature-origin"
                                && partInfo.ContentType != "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml")
                            {
                                contentParts.Add(partInfo);
                            }
                        }
                        //verify if there are additional parts or if some packages are missing
                        if (contentParts.Count() != (packageRelationshiplist.Count() - 1))// Relationship parts counts expected to be more than actual package parts by 1 as the package relations omits the meta and core properties.
                        {
                            if ((contentParts.Count()) > (packageRelationshiplist.Count() - 1)) // if the no of files is greater
                            {
                                Log.GacUtilities.LogInformation("Package {0} is corrupt. Additional files found", packagePath);
                                return ExtractPackageResult.PackageCorrupt;
                            }
                            else if ((contentParts.Count()) < (packageRelationshiplist.Count() - 1)) // if the no of files is lesser than expected
                            {
                                Log.GacUtilities.LogInformation("Package {0} is corrupt. Some files are missing", packagePath);
                                return ExtractPackageResult.PackageCorruptFilesMissing;
                            }
                        }

                        #endregion

                        // Only package-level relationships are followed, so parts reached only
                        // through another part's relationships are not extracted.
                        foreach (PackageRelationship relationship in packageRelationshiplist)
                        {
                            // GetPart throws if the target is not in the package, and the outer
                            // catch turns that into PackageCorrupt.
                            PackagePart packagePart = currentPackage.GetPart(relationship.TargetUri);

                            // Only targets whose content type contains "part/" are written; others
                            // are skipped.
                            if (packagePart.ContentType.Contains("part/"))
                            {
                                // The zip entry name is compared, ignoring case, with the part URI
                                // text that has its leading slash removed and is still escaped.
                                var entry = filesInZip.Find(e => e.Name.Equals(packagePart.Uri.ToString().TrimStart(new[] { '/' }), StringComparison.InvariantCultureIgnoreCase));
                                // A part with no matching zip entry is skipped without a result
                                // change.
                                if(entry != null)
                                {
                                    string destFile = Uri.UnescapeDataString(packagePart.Uri.ToString());
                                    // Unescaping turns "%20" into a space. Trimming the leading
                                    // '/' keeps Path.Combine from treating the part path as rooted
                                    // and ignoring destDir.
                                    string extractedFilePath = Path.Combine(destDir, destFile.TrimStart(new[] { '/' }));

                                    // Parts in nested URIs need their subfolders created first.
                                    if (Directory.Exists(Path.GetDirectoryName(extractedFilePath)) == false)
                                    {
                                        FileSystemUtil.CreateDirectoryWithRetry(Path.GetDirectoryName(extractedFilePath));
                                    }

                                    FileInfo fileInfo = new FileInfo(extractedFilePath);
                                    // The file is written only when it is missing or older than
                                    // the zip entry.
                                    if (fileInfo.Exists == false || DateTime.Compare(fileInfo.LastWriteTime, entry.DateTime) < 0)
                                    {
                                        // FileMode.Create truncates any existing file.
                                        using (FileStream fileStream = new FileStream(extractedFilePath, FileMode.Create))
                                        {
                                            try
                                            {
                                                packagePart.GetStream().CopyTo(fileStream);
                                            }
                                            catch (Exception ex)
                                            {
                                                Log.GacUtilities.LogInformation(ex.Message);
                                                // Returning here skips the outer cleanup, so the
                                                // partly written file and destDir remain.
                                                return ExtractPackageResult.PackageCorruptFilesMissing;
                                            }
                                        }
                                        // FileInfo caches state from before the file existed, so
                                        // it is refreshed before the attributes and times are set.
                                        fileInfo.Refresh();
                                        fileInfo.Attributes &= (~FileAttributes.ReadOnly);
                                        // Copying the zip entry time makes a later run's
                                        // comparison treat this file as current.
                                        fileInfo.CreationTime = entry.DateTime;
                                        fileInfo.LastWriteTime=entry.DateTime;
                                    }
                                }
                            }
                        }
                    }
                
                return ExtractPackageResult.Success;
            }
            catch (Exception exp)
            {
                // Any failure during open, checks or copying ends here; destDir is deleted,
                // followed by the same one-second pause.
                Log.GacUtilities.LogInformation("{0} extraction encountered an exception. {1}", packagePath, exp.Message);
                
                Log.GacUtilities.LogInformation("Cleanup extracted files / folders...");
                if (Directory.Exists(destDir))
                {
                    // Cleanup
                    FileSystemUtil.DeleteDirectory(destDir);
                    //Wait 1 sec
                    System.Threading.Thread.Sleep(1000);                    
                }
                return ExtractPackageResult.PackageCorrupt;
            }            
        }

        /// <summary>
        /// The lambda assigns the captured local, so the package opened inside the retry helper is
        /// what gets returned.
        /// </summary>
        internal static Package OpenPackageWithRetry(string packagefilePath)
        {
            Package package = null;

            Utilities.Retry.RetryHelper.DoWithRetry(
                () => package = Package.Open(packagefilePath, FileMode.Open, FileAccess.Read, FileShare.Read), true);

            return package;
        }

        /// <summary>
        /// Reads the raw zip apart from the Package API, so the list also includes entries such as
        /// [Content_Types].xml that Package does not expose as parts.
        /// </summary>
        internal static List<ZipEntry> GetPackageFiles(string packagefile)
        {
            FileInfo packageFileInfo = new FileInfo(packagefile);
            List<ZipEntry> filesInZip = new List<ZipEntry>();
            using (FileStream zipInput = FileSystemUtil.OpenFileForReadWithRetry(packageFileInfo.FullName))
            {
                ZipInputStream zipStream = new ZipInputStream(zipInput);
                ZipEntry entry;
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    filesInZip.Add(entry);
                }
            }
            return filesInZip;
        }
    }
}

using System;
using System.Collections.Generic;
using BelraTix.DSMServer;
using System.Windows.Forms;
using DSMUtilities;

namespace BelraTix.File_Transfer
{
    /// <summary>
    /// This class is used during file transfers.  It holds information 
    /// on the files to be transfered.
    /// </summary>
    public class FileTransferInfo
    {
        /// <summary>
        /// List of FileInformation objects.  This list contains info on
        /// the files to be downloaded.
        /// </summary>
        private List<FileInformation> lstServiceToolFileInfo;

        /// <summary>
        /// This list contains files that were downloaded out of sequence
        /// and could run the risk of corruption.
        /// </summary>
        private List<FileInformation> lstAtRiskFiles;

        /// <summary>
        /// Property that returns the number of elements in the list.
        /// </summary>
        public int Count { get { return lstServiceToolFileInfo.Count; } }

        /// <summary>
        /// This is the number of at-risk files still waiting to be saved or removed.
        /// </summary>
        public int AtRiskCount { get { return lstAtRiskFiles.Count; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FileTransferInfo()
        {
            lstServiceToolFileInfo = new List<FileInformation>();
            lstAtRiskFiles = new List<FileInformation>();
        }

        /// <summary>
        /// Returns true if the list contains an element with the same server path.
        /// </summary>
        /// <param name="infoList">The list to search.</param>
        /// <param name="info">The file information to search for.</param>
        /// <returns>True if the list contains an element with the given server path.</returns>
        private bool DoesListContainInfo(List<FileInformation> infoList, FileInformation info)
        {
            foreach(FileInformation fi in infoList)
            {
                if (fi.fullServerPath == info.fullServerPath)
                    // list already contains info.
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the next FileInformation in the list and removes it from 
        /// the list.
        /// </summary>
        /// <returns></returns>
        public FileInformation GetNextFileInformation()
        {
            // The caller must check Count first. On an empty list, the index throws
            // ArgumentOutOfRangeException.
            FileInformation fileInformation = lstServiceToolFileInfo[0];
            lstServiceToolFileInfo.RemoveAt(0);
            return fileInformation;
        }

        /// <summary>
        /// Adds FileInformation objects to the list.
        /// </summary>
        /// <param name="arrFileInformation"></param>
        public void AddFileInformation(FileInformation[] arrFileInformation)
        {
            // this method is called when getting file information for the entire 
            // service centre/service provider.  we need to ignore any file information that 
            // is already in the list.

            foreach (FileInformation fileInformation in arrFileInformation)
            {
                // Null entries in the server's array are skipped, not treated as errors.
                if (fileInformation == null)
                    continue;
                if (fileInformation.requiredFile)
                    AddRequiredFile(fileInformation);
                // Duplicates are detected by full server path. A required file placed by
                // AddRequiredFile is therefore already present here and is not added a second
                // time.
                if (!DoesListContainInfo(lstServiceToolFileInfo, fileInformation))
                    // info is not already in list.
                    lstServiceToolFileInfo.Add(fileInformation);
            }
        }

        /// <summary>
        /// Adds file info to the list.  This is used to retry downloading info after the first download.
        /// </summary>
        /// <param name="fileInformation"></param>
        public void AddFileInformation(FileInformation fileInformation)
        {
            bool foundinfo = false;
            foreach (FileInformation fi in lstServiceToolFileInfo)
            {
                // On a retry, duplicates are detected by sequence number, not by server path as in
                // the array overload.
                if (fi.sequenceNumber == fileInformation.sequenceNumber)
                {
                    foundinfo = true;
                    break;
                }
            }

            if (!foundinfo)
            {
                if (fileInformation.requiredFile)
                    AddRequiredFile(fileInformation);

                // A required file already placed by AddRequiredFile is not added a second time.
                if (!lstServiceToolFileInfo.Contains(fileInformation))
                    lstServiceToolFileInfo.Add(fileInformation);
            }
        }

        public void AddFileInformationToFrontOfQueue(FileInformation fileInfo)
        {
            // The file goes straight to the head of the queue, ahead of required files, and is not
            // checked for duplicates.
            lstServiceToolFileInfo.Insert(0, fileInfo);
        }

        /// <summary>
        /// This method adds the specified file at the appropriate place in the list
        /// along with any subsequent files that are out-of-sequence.
        /// </summary>
        /// <param name="fileInfo"></param>
        private void AddRequiredFile(FileInformation fileInfo)
        {
            int index = 0;
            String serviceTool = fileInfo.serviceTool;
            int sequenceNumber = fileInfo.sequenceNumber;

            // add to bottom of list if list is empty
            if (lstServiceToolFileInfo.Count <= 0)
                lstServiceToolFileInfo.Add(fileInfo);
            else
            {
                // find the first element in the list that is not required.
                for (int ctr = 0; ctr < lstServiceToolFileInfo.Count; ctr++)
                {
                    // Required files form a block at the head of the list. A new required file
                    // goes after that block and ahead of the first optional file, so required
                    // files keep their arrival order.
                    if (!lstServiceToolFileInfo[ctr].requiredFile)
                    {
                        lstServiceToolFileInfo.Insert(ctr, fileInfo);
                        index = ctr;
                        break;
                    }
                }
                // With only required files queued, the new one goes last, after all of them.
                if (!lstServiceToolFileInfo.Contains(fileInfo))
                {
                    lstServiceToolFileInfo.Add(fileInfo);
                    index = lstServiceToolFileInfo.Count - 1;
                }
            }

            if (lstServiceToolFileInfo.Count <= 1)
                return;
            // go through the rest of the list to see if the file has become out of sequence.
            for (int ctr = index + 1; ctr < lstServiceToolFileInfo.Count; ctr++)
            {
                // The tool name is compared in upper case, so names that differ only in letter
                // case count as the same tool. A later entry for that tool with a lower sequence
                // number now sits behind the newly queued file. For example, if tool entries 5 and
                // 6 are queued and required file 7 is inserted ahead of them, both 5 and 6 go on
                // the at-risk list.
                if (lstServiceToolFileInfo[ctr].serviceTool.ToUpper() == serviceTool.ToUpper()
                    && (lstServiceToolFileInfo[ctr].sequenceNumber < sequenceNumber))
                    lstAtRiskFiles.Add(lstServiceToolFileInfo[ctr]);
            }
        }

        /// <summary>
        /// This method removes files from the at-risk file list.
        /// </summary>
        /// <param name="sequenceNumber"></param>
        public void RemoveAtRiskFile(int sequenceNumber)
        {
            if (lstAtRiskFiles.Count > 0)
            {
                // Only the first entry with the given sequence number is removed, because the loop
                // breaks after the removal.
                for (int ctr = 0; ctr < lstAtRiskFiles.Count; ctr++)
                {
                    if (lstAtRiskFiles[ctr].sequenceNumber == sequenceNumber)
                    {
                        lstAtRiskFiles.Remove(lstAtRiskFiles[ctr]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Saves all the remaining at-risk files.
        /// </summary>
        public void SaveAtRiskFiles(FileSequenceNumbers sequenceNumbers)
        {
            List<int> atriskfilesequencenumbers = new List<int>();
            if (sequenceNumbers != null)
            {
                foreach (FileInformation fi in lstAtRiskFiles)
                {
                    // The at-risk number is kept when it is at or below the sequence number
                    // recorded for the tool and provider. It is also kept when that tool and
                    // provider have no recorded number. For example, with 10 recorded, at-risk
                    // numbers 8 and 10 are kept and 12 is dropped.
                    if (sequenceNumbers.ServiceToolExists(fi.serviceTool.ToUpper(), fi.serviceProviderID))
                    {
                        if (fi.sequenceNumber <= sequenceNumbers.GetSequenceNumber(fi.serviceTool.ToUpper(), fi.serviceProviderID))
                            atriskfilesequencenumbers.Add(fi.sequenceNumber);
                    }
                    else
                        atriskfilesequencenumbers.Add(fi.sequenceNumber);
                }
            }

            // This runs even when sequenceNumbers is null, in which case an empty list is passed.
            Utilities.UpdateOutOfSequenceFiles(atriskfilesequencenumbers);
        }

        /// <summary>
        /// Returns true if the element with given sequence number is on the at-risk list,
        /// otherwise, returns false.
        /// </summary>
        /// <param name="sequenceNumber"></param>
        /// <returns></returns>
        public bool IsAtRiskFile(int sequenceNumber)
        {
            bool found = false;
            foreach (FileInformation fi in lstAtRiskFiles)
            {
                if (fi.sequenceNumber == sequenceNumber)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Adds a file to the at-risk list if it does not already exit.
        /// </summary>
        /// <param name="fileInfo"></param>
        public void AddOutOfSequenceFile(FileInformation fileInfo)
        {
            // Entries are unique by sequence number only, so the same number under a different
            // tool is not added again.
            if (!IsAtRiskFile(fileInfo.sequenceNumber))
                lstAtRiskFiles.Add(fileInfo);
        }
    }
}

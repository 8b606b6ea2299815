// Stand-in for SimpleDiskUtils' DiskUtils (SimpleDiskUtils): free space of the drive that holds the app's data folder.
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
    public class DiskUtils
    {
        /// <summary>
        /// Free megabytes on the drive holding Application.persistentDataPath. A desktop has one
        /// storage, so isExternalStorage chooses nothing here.
        /// </summary>
        public static int CheckAvailableSpace(bool isExternalStorage = true)
        {
            long freeBytes = new DriveInfo(Application.persistentDataPath).AvailableFreeSpace;
            return (int)(freeBytes / (1024 * 1024));
        }
    }
}

/*
 * Base for writers that store folders and items in PST files and report each item's outcome
 * through events. Main_UI adds each folder before its items and calls Release when the scan ends.
 * Subclasses call the protected Raise methods, which do nothing when no handler is attached.
 */
using System;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace PSTWriter
{
    public abstract class PSTWriter
    {
        #region Delegates and Events
        public delegate void ExportStatus(ItemInfo p_objInfo);
        public delegate bool ExportDriveFull();

        public event ExportStatus OnExportSuccess;
        public event ExportStatus OnExportFailure;
        /// <summary>
        /// A handler answers whether the export goes on after the drive got full
        /// </summary>
        public event ExportDriveFull OnExportDriveFull;
        #endregion Delegates and Events

        #region MemberVariables
        /// <summary>
        /// Stays true unless a drive-full handler answers false; with no handler attached, it keeps
        /// its last value.
        /// </summary>
        public bool DiskFullContinue = true;
        #endregion MemberVariables

        #region CreateParams
        public class CreateParams
        {
            public string TempStorageFolderPath;
            /// <summary>
            /// The item to write. Main_UI sets TempStorageFolderPath to the Attach folder next to
            /// the PST.
            /// </summary>
            public GenericMessageItem objGenericMsgItem;
        }
        #endregion CreateParams

        #region Abstract Methods
        public abstract bool AddFolder(Folder p_objFolder);
        public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        public abstract Guid GetWriterID();
        public abstract void Release();
        #endregion Abstract Methods

        #region Raise Events
        protected void RaiseOnExportSuccess(ItemInfo p_objInfo)
        {
            if (OnExportSuccess != null)
            {
                OnExportSuccess(p_objInfo);
            }
        }

        protected void RaiseOnExportFailure(ItemInfo p_objInfo)
        {
            if (OnExportFailure != null)
            {
                OnExportFailure(p_objInfo);
            }
        }

        protected void RaiseOnExportDriveFull()
        {
            if (OnExportDriveFull != null)
            {
                // With several handlers, only the last one's answer is kept, as usual for
                // multicast delegates that return a value.
                DiskFullContinue = OnExportDriveFull();
            }
        }
        #endregion Raise Events
    }
}

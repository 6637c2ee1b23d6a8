using System;
using System.IO;
using System.Linq;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of UpLogBusiness.
    /// </summary>
    public interface IUpLogBusiness
    {
        int UpLoadDBLogALL();
        void BackupDB();
    }
}

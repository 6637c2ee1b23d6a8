using System;

namespace ComBusinessLayer.BaseBusiness {
    /// <summary>
    /// Normal is the only positive value. Every other state, Printing included, is negative from -1
    /// to -9. No member is 0, so a default-initialised field matches none of them.
    /// </summary>
    public enum EnumPrinterStatus {
        /// <summary>
        /// 打印机正常
        /// </summary>
        Normal = 1,
        /// <summary>
        /// 通讯异常;打印机无法连接
        /// </summary>
        NetError = -1,
        /// <summary>
        /// 缺纸
        /// </summary>
        OutOfPaper = -2,
        /// <summary>
        /// 离线
        /// </summary>
        OffLine = -3,
        /// <summary>
        /// 打印机出现故障
        /// </summary>
        Exception=-4,
        /// <summary>
        /// 打印中
        /// </summary>
        Printing = -5,
        /// <summary>
        /// 设置打印机信息出错
        /// </summary>
        SetInfoError = -6,
        /// <summary>
        /// 打印错误
        /// </summary>
        PrnError = -7,
        /// <summary>
        /// 重复打印错误
        /// </summary>
        PrnRepError = -8,
        /// <summary>
        /// 设置打印机错误
        /// </summary>
        PrnSetError=-9,
    }
}

/*
 * Pushes PLU data to networked price scales of several makes, one public method per make. Each
 * method takes the list of scale items and returns an ElecDownloadRet holding a success flag and a
 * message. Every loop over the list skips items whose ipaddress is null or empty. Some methods
 * write configuration files into the application base directory and then hand off to a transfer
 * routine or an external program. Others call a download function once per scale and collect its
 * return codes into the message. The JalteVo path relies on a progress callback that stores codes
 * in DownLoadState, and setFilesAction reads that field once the wait for the task has returned.
 */
using System;
using System.Linq;
using System.Text;
using Models.DeviceModels;
using System.Collections.ObjectModel;
using System.IO;
using SeviceLayer.InterfaceService;
using System.Windows;
using System.Diagnostics;
using ElecGetWeight.IBaseGetWeight;
namespace ElecGetWeight.BaseGetWeight
{
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {
        #region---------------------------------------- 托利多下传 PLUS ----------------------------------------
        /// <summary>
        /// 托利多下传
        /// </summary>
        /// <returns></returns>
        public ElecDownloadRet DownToTuoLiDuoPLUS(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Builds two files in the base directory. Transscale.ini gets the export file name,
            // then one weigher_no per line. scaleaddress.ini gets a CONFIG section plus one
            // section per scale holding its ip, port, name and desc.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            //成功下传文件路径
            string sFileName = System.AppDomain.CurrentDomain.BaseDirectory + "Transscale.ini";
            //上传秤文件路径
            string sPath = System.AppDomain.CurrentDomain.BaseDirectory + "scaleaddress.ini";
            //节点--编码
            string sValueNo = "";
            //节点--顺序号
            string sValueNo1 = "";
            // Counts only items that have an IP. It becomes THREADNUM and, when weigher_no is
            // blank, the section name.
            int iBalCnt = 0;
            //削除文件
            if (File.Exists(sPath))
            {
                // Deleting the file first means sections left over from an earlier run with more
                // scales cannot survive into this one.
                File.Delete(sPath);
            }
            //Ini文件对象生成
            INIFileService objIni = new INIFileService(sPath);
            // THREADNUM is written empty first and set to the real count after the loop. If the
            // loop throws, the file is left with an empty THREADNUM.
            objIni.IniWriteValue("CONFIG", "THREADNUM", "");
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                // weigher_no is appended even when it is null or empty, which gives a bare line.
                // So sValueNo is non-empty as soon as any one item has an IP.
                sValueNo += ObjItem.weigher_no + "\r\n";
                //带节点名称和键值写文件
                iBalCnt++;
                // The section name is weigher_no when it is not blank; otherwise it is the running
                // count. For example, weigher_no "07" gives section "07", and a blank weigher_no
                // on the third counted item gives "3". Two items with the same weigher_no write
                // into one section, while iBalCnt still counts both.
                if (!string.IsNullOrWhiteSpace(ObjItem.weigher_no))
                {
                    sValueNo1 = ObjItem.weigher_no;
                }
                else
                {
                    sValueNo1 = iBalCnt.ToString();
                }
                objIni.IniWriteValue(sValueNo1, "ip", ObjItem.ipaddress);
                objIni.IniWriteValue(sValueNo1, "port", ObjItem.port);
                objIni.IniWriteValue(sValueNo1, "name", ObjItem.weigher_name);
                // Writing an empty string for a missing des gives every scale section a desc key.
                if (string.IsNullOrEmpty(ObjItem.des))
                {
                    objIni.IniWriteValue(sValueNo1, "desc", "");
                }
                else
                {
                    objIni.IniWriteValue(sValueNo1, "desc", ObjItem.des);
                }
            }
            // 秤台数更新
            objIni.IniWriteValue("CONFIG", "THREADNUM", iBalCnt.ToString());
            // This is reached only when no item had an IP. scaleaddress.ini has already been
            // written by then, with THREADNUM=0.
            if (string.IsNullOrEmpty(sValueNo))
            {
                ElecRet.DownloadRetStr = "下传文本为空";
                ElecRet.DownloadSuccess = false;
                return ElecRet;
            }
            // Only the file-name part of the export path is kept. With export "D:\Export\plu.txt"
            // and scales 3 and 5, the file content is "plu.txt\r\n3\r\n5\r\n".
            string sPluFileName = Path.GetFileName(SYSElecParam.DigitalScaleDefaultExport);
            sValueNo = sPluFileName + "\r\n" + sValueNo;
            // FileMode.Create replaces any earlier Transscale.ini. Closing the writer also closes
            // the underlying stream.
            FileStream ofswrit = new FileStream(sFileName, FileMode.Create);
            StreamWriter objstrwrit = new StreamWriter(ofswrit);
            objstrwrit.Write(sValueNo);
            objstrwrit.Flush();
            objstrwrit.Close();
            ofswrit.Close();
            ofswrit.Dispose();
            // Success is reported whenever Transfer_Ethernet returns. An exception from it is not
            // caught here and goes to the caller.
            Transfer_Ethernet(sFileName);
            ElecRet.DownloadRetStr = "下传成功";
            ElecRet.DownloadSuccess = true;
            return ElecRet;
        }
        #endregion

        #region-------------------------------- 托利多下传 --------------------------------
        /// <summary>
        /// 托利多下传
        /// </summary>
        /// <returns></returns>
        public ElecDownloadRet DownToTuoLiDuo(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Produces the same two files as DownToTuoLiDuoPLUS. The difference is that the
            // section names in scaleaddress.ini are always the running count and never weigher_no.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            //成功下传文件路径
            string sFileName = System.AppDomain.CurrentDomain.BaseDirectory + "Transscale.ini";
            //上传秤文件路径
            string sPath = System.AppDomain.CurrentDomain.BaseDirectory + "scaleaddress.ini";

            //节点--编码
            string sValueNo = "";
            //节点--顺序号
            string sValueNo1 = "";
            int iBalCnt = 0;
            //削除文件
            if (File.Exists(sPath))
            {
                File.Delete(sPath);
            }
            //Ini文件对象生成
            INIFileService objIni = new INIFileService(sPath);
            objIni.IniWriteValue("CONFIG", "THREADNUM", "");
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                sValueNo += ObjItem.weigher_no + "\r\n";
                //带节点名称和键值写文件
                iBalCnt++;
                // The first scale with an IP gets section "1", the next "2", and so on, whatever
                // weigher_no holds.
                sValueNo1 = iBalCnt.ToString();
                objIni.IniWriteValue(sValueNo1, "ip", ObjItem.ipaddress);
                objIni.IniWriteValue(sValueNo1, "port", ObjItem.port);
                objIni.IniWriteValue(sValueNo1, "name", ObjItem.weigher_name);
                if (string.IsNullOrEmpty(ObjItem.des))
                {
                    objIni.IniWriteValue(sValueNo1, "desc", "");
                }
                else
                {
                    objIni.IniWriteValue(sValueNo1, "desc", ObjItem.des);
                }
            }
            // 秤台数更新
            objIni.IniWriteValue("CONFIG", "THREADNUM", iBalCnt.ToString());
            if (string.IsNullOrEmpty(sValueNo))
            {
                ElecRet.DownloadRetStr = "下传文本为空";
                ElecRet.DownloadSuccess = false;
                return ElecRet;
            }
            string sPluFileName = Path.GetFileName(SYSElecParam.DigitalScaleDefaultExport);
            sValueNo = sPluFileName + "\r\n" + sValueNo;
            FileStream ofswrit = new FileStream(sFileName, FileMode.Create);
            StreamWriter objstrwrit = new StreamWriter(ofswrit);
            objstrwrit.Write(sValueNo);
            objstrwrit.Flush();
            objstrwrit.Close();
            ofswrit.Close();
            ofswrit.Dispose();

            Transfer_Ethernet(sFileName);
            ElecRet.DownloadRetStr = "下传成功";
            ElecRet.DownloadSuccess = true;
            return ElecRet;
        }
        #endregion

        #region ---------------------------- 托利多MT004下传 ----------------------------
        /// <summary>
        /// 托利多MT004下传
        /// </summary>
        public ElecDownloadRet DownToTuoLiDuoMT(ObservableCollection<ElecDevItem> DownElecList)
        {
            // The scale list is not read here. The whole transfer goes through ExecuteTaskInFile,
            // which gets a fixed code, the path of Data.xml in the base directory and the reply
            // file name.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            StringBuilder prm1 = new StringBuilder("000001");
            StringBuilder prm2 = new StringBuilder(AppDomain.CurrentDomain.BaseDirectory + "Data.xml");// 托利多所有电子秤都是从Data.xml下传，所以这个没弄到云专卖系统设置中
            StringBuilder prm3 = new StringBuilder("Result.xml");// 返回的报文文件
            try
            {
                // DownloadSuccess takes ExecuteTaskInFile's return value, but the message is
                // fixed. Callers must check the flag rather than the text.
                ElecRet.DownloadSuccess = ExecuteTaskInFile(prm1, prm2, prm3, true);
                ElecRet.DownloadRetStr = "下传完成！";
                return ElecRet;
            }
            catch
            {
                // Any exception from ExecuteTaskInFile is turned into a failed result with an
                // initialisation message.
                ElecRet.DownloadRetStr = "电子秤初始化异常！";
                ElecRet.DownloadSuccess = false;
                return ElecRet;
            }

        }
        #endregion

        #region---------------------------------------- 托利多鲜食秤下传 ----------------------------------------
        /// <summary>
        /// 托利多下传
        /// </summary>
        /// <returns></returns>
        public ElecDownloadRet DownToTuoLiDuoThree(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Writes the same files as DownToTuoLiDuo. Here the section name is computed as
            // iBalCnt.ToString() at each write, so all keys of one scale go to the same numbered
            // section.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            //成功下传文件路径
            string sFileName = System.AppDomain.CurrentDomain.BaseDirectory + "Transscale.ini";
            //上传秤文件路径
            string sPath = System.AppDomain.CurrentDomain.BaseDirectory + "scaleaddress.ini";
            //节点--编码
            string sValueNo = "";
            //节点--顺序号
            int iBalCnt = 0;
            //削除文件
            if (File.Exists(sPath))
            {
                File.Delete(sPath);
            }
            //Ini文件对象生成
            INIFileService objIni = new INIFileService(sPath);
            objIni.IniWriteValue("CONFIG", "THREADNUM", "");
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                sValueNo += ObjItem.weigher_no + "\r\n";
                //带节点名称和键值写文件
                iBalCnt++;
                objIni.IniWriteValue(iBalCnt.ToString(), "ip", ObjItem.ipaddress);
                objIni.IniWriteValue(iBalCnt.ToString(), "port", ObjItem.port);
                objIni.IniWriteValue(iBalCnt.ToString(), "name", ObjItem.weigher_name);
                if (string.IsNullOrEmpty(ObjItem.des))
                {
                    objIni.IniWriteValue(iBalCnt.ToString(), "desc", "");
                }
                else
                {
                    objIni.IniWriteValue(iBalCnt.ToString(), "desc", ObjItem.des);
                }
            }
            // 秤台数更新
            objIni.IniWriteValue("CONFIG", "THREADNUM", iBalCnt.ToString());
            if (string.IsNullOrEmpty(sValueNo))
            {
                ElecRet.DownloadRetStr = "下传文本为空";
                ElecRet.DownloadSuccess = false;
                return ElecRet;
            }
            string sPluFileName = Path.GetFileName(SYSElecParam.DigitalScaleDefaultExport);
            sValueNo = sPluFileName + "\r\n" + sValueNo;
            FileStream ofswrit = new FileStream(sFileName, FileMode.Create);
            StreamWriter objstrwrit = new StreamWriter(ofswrit);
            objstrwrit.Write(sValueNo);
            objstrwrit.Flush();
            objstrwrit.Close();
            ofswrit.Close();
            ofswrit.Dispose();

            //进行PLU下传处理
            Transfer_Ethernet(sFileName);
            ElecRet.DownloadRetStr = "下传成功";
            ElecRet.DownloadSuccess = true;
            return ElecRet;
        }
        #endregion

        #region ------------------------- 泰恒-易inca打包下传15 -------------------------
        /// <summary>
        /// PLU下传
        /// </summary>
        /// <param name="DownElecList">下传电子秤集合</param>
        /// <returns></returns>
        public ElecDownloadRet DownToTaiHang(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Calls dnallprice once per scale, passing a zero window handle, the scale IP and the
            // export path. Negative returns are gathered into a message keyed by weigher_no.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            //云专卖PLU下传文件
            IntPtr VFPHwnd = new IntPtr(0);
            string prm1 = SYSElecParam.DigitalScaleDefaultExport;

            string sMess = "";  //错误消息               
            int ret = -1;
            bool bAllOk = true;
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                string vRemark = ObjItem.weigher_no;
                // ret is overwritten for each scale. Any negative value clears bAllOk, so an
                // earlier failure is not lost when a later scale succeeds.
                ret = dnallprice(VFPHwnd, ObjItem.ipaddress, prm1);
                if (ret < 0)
                    bAllOk = false;

                // Maps the known negative codes to text. A negative code not listed here still
                // clears bAllOk but adds nothing to the message.
                switch (ret)
                {
                    case -10: sMess += vRemark + "号秤，秤返回错误； "; break;
                    case -1: sMess += vRemark + "号秤，增加plu库错误； "; break;
                    case -2: sMess += vRemark + "号秤，接收数据校和错误； "; break;
                    case -3: sMess += vRemark + "号秤，通讯超时错误； "; break;
                    case -4: sMess += vRemark + "号秤，接受数据错误； "; break;
                    case -5: sMess += vRemark + "号秤，发送数据错误； "; break;
                    case -6: sMess += vRemark + "号秤，网络异步模式错误； "; break;
                    case -7: sMess += vRemark + "号秤，网络连接错误； "; break;
                    case -8: sMess += vRemark + "号秤，Socket.dll库文件错误； "; break;
                    case -9: sMess += vRemark + "号秤，打开错误； "; break;
                    default: break;
                }
            }
            //释放 计价秤(称码|条码)
            ResetFPCR();
            // Both conditions must hold. If the list is empty, or no item has an IP, ret stays -1
            // and the result is a failure with an empty message.
            if (ret >= 0 && bAllOk)
            {
                ElecRet.DownloadRetStr = "下传成功";
                ElecRet.DownloadSuccess = true;
                return ElecRet;
            }
            ElecRet.DownloadRetStr = sMess;
            ElecRet.DownloadSuccess = false;
            return ElecRet;
        }
        #endregion

        #region ----------------------------------- 上圣电子秤(SS01) -----------------------------------
        public ElecDownloadRet DownToShangShengSS01(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Calls DownShangShengAllPLU once per scale and counts positive returns as successes.
            // Failures are gathered into sErr, keyed by IP.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            IntPtr vRemark = new IntPtr(100);
            string eFilePath = SYSElecParam.DigitalScaleDefaultExport;
            int flgint = 0;
            int iSuccNum = 0;
            string sErr = "";
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                // weigher_no must parse as an integer. A parse exception is not caught, so it ends
                // the method before the remaining scales are tried.
                int subtype = int.Parse(ObjItem.weigher_no);
                StringBuilder ipaddress = new StringBuilder(ObjItem.ipaddress.Trim());
                // The value passed as comm is the item's subtype. comkey, porttype and deviceno
                // are the same constants for every scale.
                int comm = ObjItem.subtype;
                int comkey = 1;
                char porttype = ',';
                int deviceno = 1;
                StringBuilder filename = new StringBuilder(eFilePath);
                flgint = DownShangShengAllPLU(vRemark, subtype, ipaddress,
                                            filename, comm, porttype, comkey, deviceno);
                // Only a positive return counts as success. Zero falls to the default branch and
                // is reported as "返回错误:0".
                if (flgint > 0)
                {
                    iSuccNum += 1;
                    continue;
                }
                switch (flgint)
                {
                    case -1:
                        sErr += ObjItem.ipaddress + "网络不通；"; break;
                    case -2:
                        sErr += ObjItem.ipaddress + "socket错误；"; break;
                    case -3:
                        sErr += ObjItem.ipaddress + "socket联接成功，发送数据错误；"; break;
                    case -5:
                        sErr += ObjItem.ipaddress + "文件不存在；"; break;
                    case -6:
                        sErr += ObjItem.ipaddress + "秤没有此功能项；"; break;
                    default:
                        sErr += ObjItem.ipaddress + "返回错误:" + flgint.ToString() + ",发送数据失败；"; break;
                }
            }
            //全部发送成功：
            if (iSuccNum == DownElecList.Count)
            {
                // Count includes items skipped for having no IP. Such an item makes the overall
                // result a failure even when every attempted scale succeeded.
                ElecRet.DownloadRetStr = "下传成功";
                ElecRet.DownloadSuccess = true;
                return ElecRet;
            }
            ElecRet.DownloadRetStr = sErr;
            ElecRet.DownloadSuccess = false;
            return ElecRet;
        }
        #endregion

        #region ----------------------------------泰恒F/BX下传----------------------------------
        public ElecDownloadRet DownToTaiHang_FBx(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Same flow and error text as DownToShangShengSS01, but it calls DownAllPLU.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            IntPtr vRemark = new IntPtr(100);
            string eFilePath = SYSElecParam.DigitalScaleDefaultExport;
            int flgint = 0;
            int iSuccNum = 0;
            string sErr = "";
            string sFunctionType = "DownAllPLU";
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                int subtype = int.Parse(ObjItem.weigher_no); ;
                StringBuilder ipaddress = new StringBuilder(ObjItem.ipaddress.Trim());
                int comm = ObjItem.subtype;
                int comkey = 1;
                char porttype = ',';
                int deviceno = 1;
                StringBuilder filename = new StringBuilder(eFilePath);
                // sFunctionType is set to "DownAllPLU" above, so that case is the one that runs
                // for every scale.
                switch (sFunctionType)
                {
                    case "DownAllPLU":
                        flgint = DownAllPLU(vRemark, subtype,
                                                ipaddress, filename,
                                                comm, porttype, comkey, deviceno);
                        break;
                    default: break;
                }

                if (flgint > 0)
                {
                    iSuccNum += 1;
                    continue;
                }
                switch (flgint)
                {
                    case -1:
                        sErr += ObjItem.ipaddress + "网络不通；"; break;
                    case -2:
                        sErr += ObjItem.ipaddress + "socket错误；"; break;
                    case -3:
                        sErr += ObjItem.ipaddress + "socket联接成功，发送数据错误；"; break;
                    case -5:
                        sErr += ObjItem.ipaddress + "文件不存在；"; break;
                    case -6:
                        sErr += ObjItem.ipaddress + "秤没有此功能项；"; break;
                    default:
                        sErr += ObjItem.ipaddress + "返回错误:" + flgint.ToString() + ",发送数据失败；"; break;
                }
            }
            //全部发送成功：
            if (iSuccNum == DownElecList.Count)
            {
                // The success test compares against the full list Count, so an item without an IP
                // makes the method return failure.
                ElecRet.DownloadRetStr = "下传成功";
                ElecRet.DownloadSuccess = true;
                return ElecRet;
            }
            ElecRet.DownloadRetStr = sErr;
            ElecRet.DownloadSuccess = false;
            return ElecRet;
        }
        #endregion

        #region-------------------------------- 启动第三方窗体 --------------------------------

        //设置窗体为非最顶层位置
        private void StartThirdExe(string sExeFileName, string sWinFormName)
        {

            // Once the process starts, the method takes the "云专卖", "设置" and "条码秤下传" windows off
            // the topmost layer. It then focuses the window titled sWinFormName and makes it
            // topmost.
            Process process = new Process();
            process.StartInfo.FileName = sExeFileName;
            if (process.Start())
            {
                //找到父窗体
                IntPtr hWindForm = FindWindow(null, "云专卖");
                // FindWindow is called with a null class name, so it matches only by exact window
                // title.
                Rect r;
                r = new Rect();
                GetWindowRect(hWindForm, out r);
                // With SWP_NOSIZE the size arguments are ignored and the window is placed at
                // its own current position, so only the z-order changes.
                SetWindowPos(hWindForm, HWND_NOTOPMOST,
                    Convert.ToInt32(r.Left), Convert.ToInt32(r.Top), Convert.ToInt32(r.Right - r.Left), Convert.ToInt32(r.Bottom - r.Top), SWP_NOSIZE);

                // Applies the same non-topmost step to the window titled "设置".
                IntPtr hWindForm1 = FindWindow(null, "设置");
                Rect r1;
                r1 = new Rect();
                GetWindowRect(hWindForm1, out r1);
                SetWindowPos(hWindForm1, HWND_NOTOPMOST,
                    Convert.ToInt32(r1.Left), Convert.ToInt32(r1.Top), Convert.ToInt32(r1.Right - r1.Left), Convert.ToInt32(r1.Bottom - r1.Top), SWP_NOSIZE);

                // Applies the same non-topmost step to the window titled "条码秤下传".
                IntPtr hWindForm2 = FindWindow(null, "条码秤下传");
                Rect r2;
                r2 = new Rect();
                GetWindowRect(hWindForm2, out r2);
                SetWindowPos(hWindForm2, HWND_NOTOPMOST,
                    Convert.ToInt32(r2.Left), Convert.ToInt32(r2.Top), Convert.ToInt32(r2.Right - r2.Left), Convert.ToInt32(r2.Bottom - r2.Top), SWP_NOSIZE);

                //是否存在
                IntPtr hWind = FindWindow(null, sWinFormName);
                //使得该窗体得到焦点
                SetForegroundWindow(hWind);
                // Both callers pass "PLU下载" as sWinFormName, so this is the window that ends up
                // focused and above the others.
                Rect r3;
                r3 = new Rect();
                GetWindowRect(hWind, out r3);
                // TOPMOST_FLAGS is SWP_NOSIZE plus SWP_NOMOVE, so the rectangle passed is ignored and
                // only the z-order changes.
                SetWindowPos(hWind, HWND_TOPMOST, //即窗口总在最上面，直到调用此API关闭为止
                Convert.ToInt32(r3.Left), Convert.ToInt32(r3.Top), Convert.ToInt32(r3.Right - r3.Left), Convert.ToInt32(r3.Bottom - r3.Top), TOPMOST_FLAGS);
            }


        }
        #endregion

        #region-------------------------------- M-U-A-B-L S --------------------------------
        /// <summary>
        /// M-U-A-B-L S
        /// </summary>
        /// <returns></returns>

        public ElecDownloadRet DownToMUABLS(ObservableCollection<ElecDevItem> DownElecList)
        {

            // Writes BLSConfig.ini holding all scale IPs, then starts MUABLS.exe from the base
            // directory.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            string MUAsBLSFile = "";
            string ipaddrs = "";
            string sPath = "";
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                ipaddrs = ipaddrs + ObjItem.ipaddress + ",";
            }
            if (ipaddrs.Length > 0)
                ipaddrs = ipaddrs.Substring(0, ipaddrs.Length - 1);

            sPath = AppDomain.CurrentDomain.BaseDirectory + "BLSConfig.ini";
            // The file text is "[SETTING]", a blank line, then "IPAddress=" followed by the joined
            // list.
            MUAsBLSFile = "[SETTING]\r\n";
            MUAsBLSFile += "\r\nIPAddress=" + ipaddrs;

            //生成BLSConfig.ini文件
            CreateFile(sPath, MUAsBLSFile);

            // The config file has already been written at this point, so it stays on disk even
            // when the executable is missing and failure is returned.
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "MUABLS.exe"))
            {
                ElecRet.DownloadRetStr = AppDomain.CurrentDomain.BaseDirectory + "MUABLS.exe不存在！请从驱动程序目录下复制。";
                ElecRet.DownloadSuccess = false;
                return ElecRet;
            }
            else
            {
                // Success here only means the program was started. The download itself is not
                // awaited or checked.
                ElecRet.DownloadRetStr = "开始启动上传";
                ElecRet.DownloadSuccess = true;
                StartThirdExe(AppDomain.CurrentDomain.BaseDirectory + "MUABLS.exe", "PLU下载");
                return ElecRet;
            }
        }
        #endregion

        #region---------------------------------------- 大华条码秤PLU下传 ----------------------------------------
        public ElecDownloadRet DownToDaHuaTM(ObservableCollection<ElecDevItem> DownElecList, string sPluType, string sElecFilePath)
        {

            // Writes four GB2312 text files into the base directory for DhPluDownload.exe, then
            // starts that program.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            string MUAZexeFile = "";

            MUAZexeFile = "";
            string PLUType = sPluType;
            string MUAPath = AppDomain.CurrentDomain.BaseDirectory + "dhdzc_down.txt";
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                MUAZexeFile += "1" + "\t" + ObjItem.ipaddress + "\t" + PLUType + "\r\n";
            }

            //生成PLU发送列表文件
            CreateFile(MUAPath, MUAZexeFile);

            //生成PLU档案路径
            MUAPath = AppDomain.CurrentDomain.BaseDirectory + "dhplupathname.ini";
            // dhplupathname.ini: the PLU file path goes after the _PLU_PATH_ marker and a tab.
            MUAZexeFile = "PLU路径说明:" + '\t' + "在下面的_PLU_PATH_后写入要下载的PLU路径名和文件名\r\n";
            MUAZexeFile += "\r\n_PLU_PATH_" + '\t' + sElecFilePath;
            CreateFile(MUAPath, MUAZexeFile);

            //生成PLU版本文件
            MUAPath = AppDomain.CurrentDomain.BaseDirectory + "dhpluversion.ini";
            // dhpluversion.ini: explains versions 1 to 3 and ends with PLU_VERSION followed by
            // sPluType.
            MUAZexeFile = "PLU版本说明:" + "1 代表" + '\t' + "TMBZ_5位单价条码秤PLU";
            MUAZexeFile += "\r\n" + '\t' + '\t' + "2 代表" + '\t' + "TMBZ_6位单价条码秤PLU";
            MUAZexeFile += "\r\n" + '\t' + '\t' + "3 代表" + '\t' + "TMA_07年新版条码秤PLU";
            MUAZexeFile += "\r\n" + '\t' + "在下面的PLU_VERSION后修改调用的PLU版本";
            MUAZexeFile += "\r\n";
            MUAZexeFile += "\r\nPLU_VERSION" + '\t' + PLUType;
            CreateFile(MUAPath, MUAZexeFile);

            //生成秤IP文件及秤型
            MUAPath = AppDomain.CurrentDomain.BaseDirectory + "dhip.ini";
            // dhip.ini: a header, then one line per scale with its IP and the same sPluType as its
            // scale type.
            MUAZexeFile = "秤型说明:" + "1 代表" + '\t' + "TMBZ_5位单价条码秤";
            MUAZexeFile += "\r\n" + '\t' + '\t' + "2 代表" + '\t' + "TMBZ_6位单价条码秤";
            MUAZexeFile += "\r\n" + '\t' + '\t' + "3 代表" + '\t' + "TMA_07年新版条码秤";
            MUAZexeFile += "\r\n每个IP地址后面的对应该秤秤型,以空格或Tab格开";
            MUAZexeFile += "\r\n";
            MUAZexeFile += "\r\nIP地址" + '\t' + '\t' + "秤型";

            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                MUAZexeFile += "\r\n" + ObjItem.ipaddress + "\t" + PLUType;
            }
            CreateFile(MUAPath, MUAZexeFile);

            // As in DownToMUABLS, all files are written before this check, and success means only
            // that the program was launched.
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "DhPluDownload.exe"))
            {
                ElecRet.DownloadRetStr = AppDomain.CurrentDomain.BaseDirectory + "DhPluDownload.exe 不存在！请从驱动程序目录下复制。";
                ElecRet.DownloadSuccess = false;
                return ElecRet;
            }
            else
            {
                ElecRet.DownloadRetStr = "开始启动上传";
                ElecRet.DownloadSuccess = true;
                StartThirdExe(AppDomain.CurrentDomain.BaseDirectory + "DhPluDownload.exe", "PLU下载");
                return ElecRet;
            }
        }
        #endregion

        #region-------------------------------- CreateFile --------------------------------
        public void CreateFile(string fileName, string text)
        {
            // Encodes the text as GB2312 bytes, the form the generated ini and txt files use.
            byte[] buf = Encoding.GetEncoding("gb2312").GetBytes(text);
            
            // FileMode.Create creates the file or truncates an existing one before the bytes are
            // written.
            FileStream fs = new FileStream(fileName, FileMode.Create);
            fs.Write(buf, 0, buf.Length);
            fs.Close();
            fs.Dispose();
        }

        public void CreateFile(string fileName, string text, string encoding)
        {
            // Only the exact names "Unicode" (UTF-16 little-endian) and "UTF8" are accepted. Empty
            // or other names return without writing anything and without raising an error.
            if (string.IsNullOrEmpty(encoding))
                return;
            #region 确定编码方式
            Encoding enc = Encoding.Unicode;
            switch (encoding)
            {
                case "Unicode":
                    enc = Encoding.Unicode;
                    break;
                case "UTF8":
                    enc = Encoding.UTF8;
                  
                    break;
                default:
                    return;
            }
            #endregion

            FileStream fs = new FileStream(fileName, FileMode.Create);
            // GetBytes does not add a byte-order mark, so the file holds only the encoded text.
            byte[] buf = enc.GetBytes(text);
            fs.Write(buf, 0, buf.Length);
            fs.Close();
            fs.Dispose();
        }
        #endregion

        #region-------------------------------- 舒衡下传 --------------------------------
        // 功能：通过网络下传（标准数据格式，适合二次开发用户，
        public ElecDownloadRet DownToShuHeng_1(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Opens each scale, writes the export file to it, then closes it. The result is a
            // per-scale log of successes and failures.
            ElecDownloadRet ElecRet = new ElecDownloadRet();

            //文件全路径
            string szFilePath = SYSElecParam.DigitalScaleDefaultExport;
            string sVREMMARK = "";
            int iBalCnt = 0;
            // The export file must exist before any scale is contacted.
            if (!File.Exists(szFilePath))
            {
                ElecRet.DownloadRetStr = "导出文件不存在,请检查";
                ElecRet.DownloadSuccess = false;
                return ElecRet;
            }
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;
                // A non-zero DB_Open result is logged as a connection failure. The loop moves on
                // without calling DB_Close for that IP.
                if (DB_Open(ObjItem.ipaddress) != 0)
                {
                    sVREMMARK = sVREMMARK + ObjItem.weigher_no + "号秤,IP[" + ObjItem.ipaddress + "]网络连接失败\r\n";
                    continue;
                }

                // A return of 0 means the write succeeded. Any other value leads to reading the
                // error text.
                int iResult = DB_Write_Plu_File(ObjItem.ipaddress, szFilePath);
                if (iResult == 0)
                {
                    sVREMMARK = sVREMMARK + ObjItem.weigher_no + "号秤,导入成功\r\n";
                    iBalCnt += 1;
                }
                else
                {
                    // The buffer is created with capacity 1024 for the error text filled in by
                    // DB_GetError.
                    StringBuilder sbError = new StringBuilder(1024);
                    DB_GetError(sbError);
                    string str = sbError.ToString();
                    sVREMMARK = sVREMMARK + ObjItem.weigher_no + "号秤,导入失败:" + str + "\r\n";
                }
                // Called after every write attempt, whether it succeeded or failed.
                DB_Close(ObjItem.ipaddress);
            }
            // Success needs one successful write per list item, including items skipped for having
            // no IP. On failure the log is returned without the "下传结束" header.
            if (iBalCnt == DownElecList.Count)
            {
                ElecRet.DownloadRetStr = "下传结束\r\n" + sVREMMARK;
                ElecRet.DownloadSuccess = true;
                return ElecRet;
            }
            ElecRet.DownloadRetStr = sVREMMARK;
            ElecRet.DownloadSuccess = false;
            return ElecRet;

        }

        public ElecDownloadRet DownToShuHeng_2(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Builds DownloadDefineFileName.ini, hands it to DB3DownloadPLUSimple together with an
            // error-file path, then opens that error file in Notepad.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            //文件全路径
            string sDownloadFile = SYSElecParam.DigitalScaleDefaultExport;
            if (!File.Exists(sDownloadFile))
            {
                ElecRet.DownloadRetStr = "导出文件不存在,请检查";
                ElecRet.DownloadSuccess = false;
                return ElecRet;
            }


            string sErrFile = AppDomain.CurrentDomain.BaseDirectory + "senderror.txt";
            string sIniName = AppDomain.CurrentDomain.BaseDirectory + "DownloadDefineFileName.ini";
            // The ini is rebuilt from scratch on each call, so it lists only the scales in this
            // call.
            if (File.Exists(sIniName))
            {
                File.Delete(sIniName);
            }
            INIFileService objIni = new INIFileService(sIniName);

            // GeneralDefine/MaxThread is fixed at 20. Under DownloadDefine, each scale IP is a key
            // whose value is the export file path.
            objIni.IniWriteValue("GeneralDefine", "MaxThread", "20");
            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;

                // Items with the same IP write the same key, so only one entry results per IP.
                objIni.IniWriteValue("DownloadDefine", ObjItem.ipaddress, sDownloadFile);
            }

            // The return value of DB3DownloadPLUSimple is not read. The method reports success,
            // and any transfer errors are left in senderror.txt for the user.
            DB3DownloadPLUSimple(sIniName, sErrFile);
            Process.Start("notepad.exe ", sErrFile);
            ElecRet.DownloadRetStr = "下传结束";
            ElecRet.DownloadSuccess = true;
            return ElecRet;
        }

        #endregion

        #region-------------------------------- 怡家电子秤 PLU 下传 --------------------------------
        // 功能：通过网络下传（标准数据格式，适合二次开发用户，
        public void OnProgressEvent_WaitFor(uint nErrorCode,
                            uint Index,
                            uint Total,
                            IntPtr lpUserData)
        {
            // Each callback overwrites DownLoadState, so after a task it holds the last code
            // reported.
            DownLoadState = nErrorCode;
            switch (nErrorCode)
            {
                case 0x0: //ERR_CODE_PACKFILE_SUCCESS 打包文件成功
                    break;
                case 0x1://ERR_CODE_SEND_SUCCESS 下发事件任务成功
                    break;
                case 0x2://ERR_CODE_TRANS_SUCCESS 文件传输成功，
                    break;
                case 0x102://ERR_CODE_TRANS_PLU_SUCCESS PLU文件传输成功
                    break;
                default:
                    break;

            }
        }

        public string getCurrentFileDir()
        {
            // This is the process working directory, which can differ from
            // AppDomain.CurrentDomain.BaseDirectory used by the other methods.
            return System.Environment.CurrentDirectory;   //应用程序的启动路径
        }

        public string getFilePathCase(uint ADataType)
        {
            // With a working directory of C:\Scale, type 0xd yields "C:\Scale\PLU.txt".
            string sDir = getCurrentFileDir();
            // 0x12, the type DownToJalteVoElec passes, maps to the same PLU.txt as 0xd. Types with
            // no file here return the bare directory, and the three 0x2000 types all return
            // DefaultLabel.lbl.
            switch (ADataType)
            {
                case 0x12:
                    sDir += "\\PLU.txt";     //在eDFUT中打包的文件名
                    break;

                case 0x1://DATATYPE_DEPT 部门信息
                    sDir += "\\Department.txt";
                    break;
                case 0x2://DATATYPE_UNIT 单位信息
                    sDir += "\\Unit.txt";
                    break;
                case 0x3://DATATYPE_HOTKEY 快捷键信息
                    sDir += "\\Hotkey.txt";
                    break;
                case 0x4://DATATYPE_BARCODE 自定义条码信息
                    sDir += "\\CustomBarcode.txt";
                    break;
                case 0x5://DATATYPE_NOTE_1 文本信息1
                    sDir += "\\Note1.txt";
                    break;
                case 0x6://DATATYPE_NOTE_2 文本信息2
                    sDir += "\\Note2.txt";
                    break;
                case 0x7://DATATYPE_NOTE_3 文本信息3
                    sDir += "\\Note3.txt";
                    break;
                case 0x8://DATATYPE_NOTE_4 文本信息4
                    sDir += "\\Note4.txt";
                    break;
                case 0xc://DATATYPE_OPTION 系统选项信息
                    sDir += "\\SystemOptions.txt";
                    break;
                case 0xd://DATATYPE_PLU PLU信息
                    sDir += "\\PLU.txt";
                    break;
                case 0x2000://DATATYPE_APP_LABEL LABEL标签文件
                    sDir += "\\DefaultLabel.lbl";
                    break;
                case 0x2001://DATATYPE_APP_VERSION APP程序版本
                    sDir += "\\DefaultLabel.lbl";
                    break;
                case 0x2002://DATATYPE_APP_PROGRAM APP文件
                    sDir += "\\DefaultLabel.lbl";
                    break;
                case 0x9://DATATYPE_APP_USERDATA 储存用户图片(USERDATA.bin)
                    break;
                case 0xa://DATATYPE_SCREENPARAMS 屏幕参数文件
                    break;
                case 0xb://DATATYPE_SCREENLOGO 屏幕显示的顶端图片(logo.lif)
                    break;
                case 0xe://DATATYPE_DECIMALPARAMS 小数参数文件
                    break;
                case 0xf://DATATYPE_PERIPHERALPARAMS 外设参数文件
                    break;
                case 0x10://DATATYPE_CONTROL_CODE 控制码文件
                    break;
                case 0x11://DATATYPE_WEIGHTUNIT_SWITCH 重量单位切换文件
                    break;
                default:
                    break;
            }
            return sDir;
        }

        public void OnProgressEvent(uint nErrorCode,
                            uint Index,
                            uint Total,
                            IntPtr lpUserData)
        {
            // Same behaviour as OnProgressEvent_WaitFor: the latest code replaces DownLoadState.
            DownLoadState = nErrorCode;
            switch (nErrorCode)
            {
                case 0x0: //ERR_CODE_PACKFILE_SUCCESS 打包文件成功
                    break;
                case 0x1://ERR_CODE_SEND_SUCCESS 下发事件任务成功
                    break;
                case 0x2://ERR_CODE_TRANS_SUCCESS 文件传输成功，
                    break;
                case 0x102://ERR_CODE_TRANS_PLU_SUCCESS PLU文件传输成功
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Converts the IP, checks the device with SDK_GetDevicesInfo, then runs one task for the
        /// given data type and action. Returns true only when the final progress code is a success
        /// code.
        /// </summary>
        public bool setFilesAction(uint Datatypes, uint Actiontypes, string sDevIP)
        {
            uint ipAddr;
            uint ADataType = Datatypes;

            // The dotted IP string becomes the numeric address stored in Adevinfo.Addr and passed
            // to the SDK.
            ipAddr = MakeHostToDWord(sDevIP);
            Boolean bSynchronized = true;
            TASSDKDeviceInfoJalteVo Adevinfo = new TASSDKDeviceInfoJalteVo();
            Adevinfo.Addr = ipAddr;
            Boolean bResult;
            // If the device info cannot be read, the method falls through to the final return
            // false without starting a task.
            bResult = SDK_GetDevicesInfo(ipAddr, ref Adevinfo);
            if (bResult == true)
            {
                if (bSynchronized == true)
                {
                    IntPtr UserData = new IntPtr();
                    TASSDKOnProgressEventJalteVo OnProgressAction_WaitFor = new TASSDKOnProgressEventJalteVo(OnProgressEvent_WaitFor);//注册进度显示函数

                    // Clearing DownLoadState keeps a code from a previous scale from deciding this
                    // scale's result. If no callback arrives, the state stays 0 and the method
                    // returns true.
                    DownLoadState = 0;
                    // The value returned by SDK_ExecTaskA is passed directly to SDK_WaitForTask.
                    // DownLoadState is read only after SDK_WaitForTask has returned.
                    SDK_WaitForTask(
                        SDK_ExecTaskA(Adevinfo.Addr, Actiontypes, ADataType, getFilePathCase(Datatypes),
                        OnProgressAction_WaitFor, UserData)
                        );
                    // 0x0, 0x2 and 0x102 count as success. If the last code was 0x1 or any other
                    // value, the result is false.
                    switch (DownLoadState)
                    {
                        case 0x0:
                        case 0x2:
                        case 0x102:
                            return true;

                        default:
                            return false;
                    }
                }
                IntPtr UserData1 = new IntPtr();
                TASSDKOnProgressEventJalteVo OnProgressAction = new TASSDKOnProgressEventJalteVo(OnProgressEvent);//注册进度显示函数

                SDK_ExecTaskA(Adevinfo.Addr, Actiontypes,
                ADataType, getFilePathCase(Datatypes),
                OnProgressAction, UserData1);
                return false;

            }

            return false;
        }

        /// <summary>
        /// PLU下传
        /// </summary>
        /// <param name="DownElecList">下传电子秤集合</param>
        /// <returns></returns>
        public ElecDownloadRet DownToJalteVoElec(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Initialises the SDK once, sends the PLU file to each scale through setFilesAction,
            // then finalises the SDK.
            ElecDownloadRet ElecRet = new ElecDownloadRet();
            string sMess = "";
            int iSussNums = 0;
            Boolean bResult = false;

            //调用DLL初始化
            SDK_Initialize(IntPtr.Zero);

            foreach (ElecDevItem ObjItem in DownElecList)
            {
                if (string.IsNullOrEmpty(ObjItem.ipaddress))
                    continue;

                // Data type 0x12 with action 0x00 resolves to PLU.txt in the working directory.
                bResult = setFilesAction(0x12, 0x00, ObjItem.ipaddress);
                if (!bResult)
                {
                    sMess += ObjItem.ipaddress + "下传PLU失败\r\n";
                    continue;
                }
                sMess += ObjItem.ipaddress + "传送成功";
                iSussNums += 1;
            }
            SDK_Finalize();
            // The comparison uses the full list Count, so an item without an IP makes the result a
            // failure. In that case sMess holds the per-IP outcomes.
            if (iSussNums == DownElecList.Count)
            {
                ElecRet.DownloadRetStr = "下传成功";
                ElecRet.DownloadSuccess = true;
                return ElecRet;
            }
            ElecRet.DownloadRetStr = sMess;
            ElecRet.DownloadSuccess = false;
            return ElecRet;
        }
        #endregion
    }
}

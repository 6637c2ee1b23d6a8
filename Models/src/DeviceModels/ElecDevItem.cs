/*
 * Describes one networked scale: ids, name, address, port, model, flags and a log path, each a
 * property that raises PropertyChanged on every set. The string constructor picks a default port
 * from the device name through a switch. Both constructors set logpath under the application base
 * directory. ipaddress and port are only held here; no connection is made. Every property except
 * subtype is virtual, so a derived type can override them.
 */
using System;
namespace Models.DeviceModels
{
    [Serializable]
    public class ElecDevItem : NotificationObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ElecDevItem(string sElecName)
        {
            //Step 00 日志
            logpath = AppDomain.CurrentDomain.BaseDirectory + "output.txt";
            //Step 01 根据类型给端口赋值 TCP/IP
            switch (sElecName)
            {
                // Every label from here down to default, and any name not matched below, yields an
                // empty port. A null name also reaches default because no case matches null, so
                // port is "" in that case too.
                case ("大华电子秤TM5位单价"):
                case ("大华电子秤TM5位单价格式1"):
                case ("大华电子秤TM5位单价格式2"):
                case ("大华电子秤TM5位单价TM系列"):
                case ("大华电子秤TM6位单价"):
                case ("大华电子秤TM6位单价格式1"):
                case ("大华电子秤TM6位单价格式2"):
                case ("大华电子秤TM6位单价TM系列"):
                case ("大华电子秤TM07年新版"):
                case ("大华电子秤TM07年新版格式1"):
                case ("大华电子秤TM07年新版格式2"):
                case ("大华电子秤TM07年新版TM系列"):
                case ("容大_RLS1000"):
                case ("容大格式1"):                    
                case ("商盛电子秤-SS01"):
                case ("友声格式1"):
                case ("顶尖格式1"):
                case ("顶尖LS6格式1"):
                case ("顶尖格式2"):
                case ("顶尖LS6格式2"):
                case ("顶尖新SDK格式"):
                case ("顶尖新SDK格式3"):
                case ("顶尖LS6新SDK格式"):
                case ("顶尖AclasSDK格式"):
                case ("壹佳一C-L1"):
                default:
                    {
                        // Empty string rather than null, matching the field default; every branch
                        // assigns a non-null string, so port is never null after this constructor.
                        port = "";
                        break;
                    }
                // One name maps to port 2128. The value goes through the port setter, so
                // PropertyChanged is raised during construction.
                case ("寺岗SM-110"):
                    {
                        port = "2128";
                        break;
                    }
                // One name maps to port 33581, the highest port in this switch.
                case ("耐克斯ADS-P"):
                    {
                        port = "33581";
                        break;
                    }
                // These labels and every section below except the last all assign "3001". They are
                // split into separate sections, but for each of those names the result is the same
                // port.
                case ("托利多格式1"):
                case ("托利多格式3"):
                case ("托利多格式PLUS"):
                    {
                        port = "3001";
                        break;
                    }
                case ("托利多通用格式"):
                    {
                        port = "3001";
                        break;
                    }
                case ("托利多格式MTScaleKey"):
                    {
                        port = "3001";
                        break;
                    }
                case ("太航格式1"):
                case ("太航格式3"):
                case ("太航格式4"):
                case ("太航格式5"):
                    {
                        port = "3001";
                        break;
                    }
                case ("太航格式2"):
                    {
                        port = "3001";
                        break;
                    }
                case ("数衡格式1"):
                    {
                        port = "3001";
                        break;
                    }
                case ("数衡格式2"):
                    {
                        port = "3001";
                        break;
                    }
                // The last section gives port 3000, one below the shared 3001.
                case ("迪宝格式1"):
                    {
                        port = "3000";
                        break;
                    }
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ElecDevItem()
        {
            //Step 00 日志
            logpath = AppDomain.CurrentDomain.BaseDirectory + "output.txt";
        }
        #region 属性
        private bool m_IsSelected;
        /// <summary>
        /// 用于界面选择
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                m_IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// Starts at 1, not 0, so a new item shows as row 1 until renumbered.
        /// </summary>
        private int m_rowno = 1;
        /// <summary>
        /// 行号
        /// </summary>
        public virtual int rowno
        {
            get { return m_rowno; }
            set
            {
                m_rowno = value;
                RaisePropertyChanged("rowno");
            }
        }
        /// <summary>
        /// Integer key of the stored row; 0 until set.
        /// </summary>
        private int m_Id;
        /// <summary>
        /// 数据库表中存储的id
        /// </summary>
        public virtual int Id
        {
            get { return m_Id; }
            set
            {
                m_Id = value;
                RaisePropertyChanged("Id");
            }
        }
        private string m_weigher_no = "";
        /// <summary>
        /// 设备编号
        /// </summary>
        public virtual string weigher_no
        {
            get { return m_weigher_no; }
            set
            {
                m_weigher_no = value;
                RaisePropertyChanged("weigher_no");
            }
        }
        private string m_weigher_name = "";
        /// <summary>
        /// 设备名称
        /// </summary>
        public virtual string weigher_name
        {
            get { return m_weigher_name; }
            set
            {
                m_weigher_name = value;
                RaisePropertyChanged("weigher_name");
            }
        }
        private string m_ipaddress = "";
        /// <summary>
        /// ip地址
        /// </summary>
        public virtual string ipaddress
        {
            get { return m_ipaddress; }
            set
            {
                m_ipaddress = value;
                RaisePropertyChanged("ipaddress");
            }
        }
        /// <summary>
        /// Kept as text, for example "3001", so it must be parsed before numeric use; "" means no
        /// port was chosen.
        /// </summary>
        private string m_port = "";
        /// <summary>
        /// 端口号
        /// </summary>
        public virtual string port
        {
            get { return m_port; }
            set
            {
                m_port = value;
                RaisePropertyChanged("port");
            }
        }
        private string m_des = "";
        /// <summary>
        /// 用于区别此设备的不同之处
        /// </summary>
        public virtual string des
        {
            get { return m_des; }
            set
            {
                m_des = value;
                RaisePropertyChanged("des");
            }
        }
        private string m_model = "";
        /// <summary>
        /// 设备型号
        /// </summary>
        public virtual string model
        {
            get { return m_model; }
            set
            {
                m_model = value;
                RaisePropertyChanged("model");
            }
        }
        /// <summary>
        /// Not virtual, unlike the other properties; the default of 0 is none of the three codes in
        /// its summary.
        /// </summary>
        private int m_subtype;
        /// <summary>
        /// 子设备类型 1:报货设备 2:生产销售 3:理货盘点设备
        /// </summary>
        public int subtype
        {
            get { return m_subtype; }
            set
            {
                m_subtype = value;
                RaisePropertyChanged("subtype");
            }
        }
        /// <summary>
        /// Holds the text codes "0" or "1" per its summary; the "" default is neither.
        /// </summary>
        private string m_showtype = "";
        /// <summary>
        /// 是否显示单价0:不显示单价,可打印条码  1:显示单价,  打印价签
        /// </summary>
        public virtual string showtype
        {
            get { return m_showtype; }
            set
            {
                m_showtype = value;
                RaisePropertyChanged("showtype");
            }
        }
        private string m_part = "";
        /// <summary>
        /// 部门
        /// </summary>
        public virtual string part
        {
            get { return m_part; }
            set
            {
                m_part = value;
                RaisePropertyChanged("part");
            }
        }
        private string m_groupno = "";
        /// <summary>
        /// 联动编码
        /// </summary>
        public virtual string groupno
        {
            get { return m_groupno; }
            set
            {
                m_groupno = value;
                RaisePropertyChanged("groupno");
            }
        }
        /// <summary>
        /// Both constructors replace the "" default with the base directory plus output.txt, so a
        /// base of C:\App\ gives C:\App\output.txt.
        /// </summary>
        private string m_logpath = "";
        /// <summary>
        /// 返回值文件存储路径
        /// </summary>
        public virtual string logpath
        {
            get { return m_logpath; }
            set
            {
                m_logpath = value;
                RaisePropertyChanged("logpath");
            }
        }
        private string m_transremark = "";
        /// <summary>
        /// 窗口内容

        /// </summary>
        public virtual string transremark
        {
            get { return m_transremark; }
            set
            {
                m_transremark = value;
                RaisePropertyChanged("transremark");
            }
        }
        /// <summary>
        /// A bool that is false until set.
        /// </summary>
        private bool m_downhotkey;
        /// <summary>
        /// 下载热键
        /// </summary>
        public virtual bool downhotkey
        {
            get { return m_downhotkey; }
            set
            {
                m_downhotkey = value;
                RaisePropertyChanged("downhotkey");
            }
        }
        #endregion
    }
}

/*
 * Holds electronic-scale settings as string properties in two groups. The first group covers
 * reading weight from a scale: name, serial port and baud rate, IP address, weight unit, the
 * auto-read mode and interval, weight adjustment, the get command, and the prefix and suffix
 * flags. The second group covers scale model, barcode format, export path, shelf life and
 * precision options. Every value is text, including numbers, flags and baud rates, so any numeric
 * use needs a conversion by the reader. Each setter stores the value and then calls
 * RaisePropertyChanged with the property name spelled as a literal, so renaming a property means
 * changing that string too. Only DigitalScaleName has extra logic: setting it recomputes
 * DigitalScaleUnitVisible.
 */
using System;

namespace Models.DeviceModels
{
    /// <summary>
    /// Because the class is marked serializable, serializers that work on fields persist the
    /// private m_ fields, so renaming a field changes the stored shape. Field initializers set the
    /// defaults only when an instance is constructed, not when one is restored by such a
    /// serializer.
    /// </summary>
    [Serializable]
    public class ElectronicParam : NotificationObject
    {
        #region 电子称参数
        /// <summary>
        /// Starts as the literal "NONE" rather than null or empty, the same text used by ElecPort
        /// and DigitalScaleName, so readers get a non-null string until something assigns one.
        /// </summary>
        private string m_ElecName = "NONE";
        /// <summary>
        /// 电子秤选择
        /// </summary>
        public string ElecName
        {
            get { return m_ElecName; }
            // This is the pattern used by every setter in the class: assign the backing field
            // first, then raise the notification, so a listener that reads the property inside its
            // handler sees the new value. There is no equality check, so assigning the same value
            // again still raises the notification.
            set { m_ElecName = value; RaisePropertyChanged("ElecName"); }
        }
        private string m_ElecPort = "NONE";
        /// <summary>
        /// 串口号
        /// </summary>
        public string ElecPort
        {
            get { return m_ElecPort; }
            set { m_ElecPort = value; RaisePropertyChanged("ElecPort"); }
        }
        /// <summary>
        /// The baud rate is kept as text, for example "9600", so it has to be converted to a number
        /// before it can be used as a port speed. Nothing here checks that the string is numeric.
        /// </summary>
        private string m_ElecBaud = "9600";
        /// <summary>
        /// 波特率
        /// </summary>
        public string ElecBaud
        {
            get { return m_ElecBaud; }
            set { m_ElecBaud = value; RaisePropertyChanged("ElecBaud"); }
        }
        /// <summary>
        /// The default unit is stored as Chinese display text (kilogram), not as a code, so any
        /// comparison against it must match that exact string.
        /// </summary>
        private string m_WeightUnit = "千克";
        /// <summary>
        /// 默认重量单位
        /// </summary>
        public string WeightUnit
        {
            get { return m_WeightUnit; }
            set { m_WeightUnit = value; RaisePropertyChanged("WeightUnit"); }
        }
        /// <summary>
        /// Like WeightUnit, this mode is a Chinese display string, not an enum or flag. Its default
        /// is the word for "automatic".
        /// </summary>
        private string m_WeightAuto = "自动";
        /// <summary>
        /// 电子秤真实重量获取方式
        /// </summary>
        public string WeightAuto
        {
            get { return m_WeightAuto; }
            set { m_WeightAuto = value; RaisePropertyChanged("WeightAuto"); }
        }
        /// <summary>
        /// The interval is the text "1000" and carries no unit of its own. It must be converted to
        /// a number before use.
        /// </summary>
        private string m_WeightAutoIntev = "1000";
        /// <summary>
        /// 自动获取重量间隔时间
        /// </summary>
        public string WeightAutoIntev
        {
            get { return m_WeightAutoIntev; }
            set { m_WeightAutoIntev = value; RaisePropertyChanged("WeightAutoIntev"); }
        }
        /// <summary>
        /// The weight adjustment defaults to "0", which means no change once it is converted to a
        /// number. The sign and scale are left to whoever applies it.
        /// </summary>
        private string m_WeightAdd = "0";
        /// <summary>
        /// 增减重量
        /// </summary>
        public string WeightAdd
        {
            get { return m_WeightAdd; }
            set { m_WeightAdd = value; RaisePropertyChanged("WeightAdd"); }
        }
        /// <summary>
        /// ElecInitDLL, ElecGetWeightCom, ElecComLog, GetComWeightMode and PortType all default to
        /// "0". This class accepts any string for them and defines no other allowed values.
        /// </summary>
        private string m_ElecInitDLL = "0";
        /// <summary>
        /// 初始化DLL方式
        /// </summary>
        public string ElecInitDLL
        {
            get { return m_ElecInitDLL; }
            set { m_ElecInitDLL = value; RaisePropertyChanged("ElecInitDLL"); }
        }
        private string m_ElecGetWeightCom = "0";
        /// <summary>
        /// 电子称获取重量方式
        /// </summary>
        public string ElecGetWeightCom
        {
            get { return m_ElecGetWeightCom; }
            set { m_ElecGetWeightCom = value; RaisePropertyChanged("ElecGetWeightCom"); }
        }
        private string m_ElecComLog = "0";
        /// <summary>
        /// 条码日志
        /// </summary>
        public string ElecComLog
        {
            get { return m_ElecComLog; }
            set { m_ElecComLog = value; RaisePropertyChanged("ElecComLog"); }
        }

        private string m_GetComWeightMode = "0";
        /// <summary>
        /// 称重模式
        /// </summary>
        public string GetComWeightMode
        {
            get { return m_GetComWeightMode; }
            set { m_GetComWeightMode = value; RaisePropertyChanged("GetComWeightMode"); }
        }
        private string m_PortType = "0";
        /// <summary>
        /// 端口类型
        /// </summary>
        public string PortType
        {
            get { return m_PortType; }
            set { m_PortType = value; RaisePropertyChanged("PortType"); }
        }

        private string m_ElecIP = "127.0.0.1";
        /// <summary>
        /// IP地址
        /// </summary>
        public string ElecIP
        {
            get { return m_ElecIP; }
            set { m_ElecIP = value; RaisePropertyChanged("ElecIP"); }
        }
        /// <summary>
        /// The get command, the start flag and the end flag all default to empty strings rather
        /// than null.
        /// </summary>
        private string m_ElecGetCmd = "";
        /// <summary>
        /// 获取指令
        /// </summary>
        public string ElecGetCmd
        {
            get { return m_ElecGetCmd; }
            set { m_ElecGetCmd = value; RaisePropertyChanged("ElecGetCmd"); }
        }
        private string m_ElecStartFlag = "";
        /// <summary>
        /// 前缀标志
        /// </summary>
        public string ElecStartFlag
        {
            get { return m_ElecStartFlag; }
            set { m_ElecStartFlag = value; RaisePropertyChanged("ElecStartFlag"); }
        }
        private string m_ElecEndFlag = "";
        /// <summary>
        /// 后缀标志
        /// </summary>
        public string ElecEndFlag
        {
            get { return m_ElecEndFlag; }
            set { m_ElecEndFlag = value; RaisePropertyChanged("ElecEndFlag"); }
        }
        #endregion

        #region 外围设置
        /// <summary>
        /// The default text "NONE" is assigned straight to the field and bypasses the setter below,
        /// so the initial DigitalScaleUnitVisible comes from its own initializer. That
        /// initializer's "0" is what the setter's check would give for "NONE" anyway.
        /// </summary>
        private string m_DigitalScaleName = "NONE";
        /// <summary>
        /// 电子秤型号
        /// </summary>
        public string DigitalScaleName
        {
            get { return m_DigitalScaleName; }
            set
            {
                m_DigitalScaleName = value; RaisePropertyChanged("DigitalScaleName");
                // After storing and notifying, the setter derives the unit-visibility flag from
                // the new name. If the name contains either of the two model-name substrings
                // checked here, the flag becomes "1"; otherwise it becomes "0". For example,
                // assigning "NONE" gives "0". The flag is set through its property, so each
                // assignment raises two notifications: first DigitalScaleName, then
                // DigitalScaleUnitVisible.
                if (m_DigitalScaleName.Contains("顶尖") || m_DigitalScaleName.Contains("容大"))
                {
                    DigitalScaleUnitVisible = "1";
                }
                else
                {
                    DigitalScaleUnitVisible = "0";
                }
            }
        }
        /// <summary>
        /// Kept as text, so the leading zeros in "00001" are preserved.
        /// </summary>
        private string m_DigitalScaleBarCodeShow = "00001";
        /// <summary>
        /// 下载给电子秤条码格式
        /// </summary>
        public string DigitalScaleBarCodeShow
        {
            get { return m_DigitalScaleBarCodeShow; }
            set { m_DigitalScaleBarCodeShow = value; RaisePropertyChanged("DigitalScaleBarCodeShow"); }
        }
        private string m_DigitalScaleUnit = "千克";
        /// <summary>
        /// 电子秤重量单位
        /// </summary>
        public string DigitalScaleUnit
        {
            get { return m_DigitalScaleUnit; }
            set { m_DigitalScaleUnit = value; RaisePropertyChanged("DigitalScaleUnit"); }
        }
        /// <summary>
        /// Stored as the text "1" or "0" rather than a bool. It is normally written by
        /// DigitalScaleName's setter, but because its own setter is public, other code can override
        /// it until the name is assigned again.
        /// </summary>
        private string m_DigitalScaleUnitVisible = "0";
        /// <summary>
        /// 电子秤重量单位是否可见
        /// </summary>
        public string DigitalScaleUnitVisible
        {
            get { return m_DigitalScaleUnitVisible; }
            set { m_DigitalScaleUnitVisible = value; RaisePropertyChanged("DigitalScaleUnitVisible"); }
        }
        private string m_DigitalScaleBarCodeCheck = "1";
        /// <summary>
        /// 电子秤条码校验码
        /// </summary>
        public string DigitalScaleBarCodeCheck
        {
            get { return m_DigitalScaleBarCodeCheck; }
            set { m_DigitalScaleBarCodeCheck = value; RaisePropertyChanged("DigitalScaleBarCodeCheck"); }
        }
        /// <summary>
        /// The whole format is one space-separated string. This class neither splits it nor
        /// validates it.
        /// </summary>
        private string m_DigitalScaleBarCodeFormat = "16 10050 680 010";
        /// <summary>
        /// 电子秤条码格式
        /// </summary>
        public string DigitalScaleBarCodeFormat
        {
            get { return m_DigitalScaleBarCodeFormat; }
            set { m_DigitalScaleBarCodeFormat = value; RaisePropertyChanged("DigitalScaleBarCodeFormat"); }
        }
        private string m_DigitalScaleBarCodeType = "12";
        /// <summary>
        /// 电子秤条码种类
        /// </summary>
        public string DigitalScaleBarCodeType
        {
            get { return m_DigitalScaleBarCodeType; }
            set { m_DigitalScaleBarCodeType = value; RaisePropertyChanged("DigitalScaleBarCodeType"); }
        }
        private string m_DigitalScaleBarCodeExportFormat = "";
        /// <summary>
        /// 电子秤条码标签模版
        /// </summary>
        public string DigitalScaleBarCodeExportFormat
        {
            get { return m_DigitalScaleBarCodeExportFormat; }
            set { m_DigitalScaleBarCodeExportFormat = value; RaisePropertyChanged("DigitalScaleBarCodeExportFormat"); }
        }
        /// <summary>
        /// The shelf-life days default to "7" and are kept as text.
        /// </summary>
        private string m_DigitalScaleBarCodeRetention = "7";
        /// <summary>
        /// 电子秤保质天数
        /// </summary>
        public string DigitalScaleBarCodeRetention
        {
            get { return m_DigitalScaleBarCodeRetention; }
            set { m_DigitalScaleBarCodeRetention = value; RaisePropertyChanged("DigitalScaleBarCodeRetention"); }
        }
        private string m_DigitalDownPromotePrice = "0";
        /// <summary>
        /// 是否下载促销价
        /// </summary>
        public string DigitalDownPromotePrice
        {
            get { return m_DigitalDownPromotePrice; }
            set { m_DigitalDownPromotePrice = value; RaisePropertyChanged("DigitalDownPromotePrice"); }
        }

        /// <summary>
        /// 顶尖电子秤电子秤文件导出位置
        /// </summary>
        private string m_DigitalScaleDefaultExport = @"C:\output.txt";
        /// <summary>
        /// This property and several later ones in this region are virtual, so a subclass can
        /// override them; the other properties cannot be overridden. The default export target is a
        /// fixed file path at the root of drive C.
        /// </summary>
        public virtual string DigitalScaleDefaultExport
        {
            get { return m_DigitalScaleDefaultExport; }
            set { m_DigitalScaleDefaultExport = value; RaisePropertyChanged("DigitalScaleDefaultExport"); }
        }
        /// <summary>
        /// 顶尖电子秤Plu体系
        /// </summary>
        private string m_DigitalScalePLUType="1";
        public virtual string DigitalScalePLUType
        {
            get { return m_DigitalScalePLUType; }
            set { m_DigitalScalePLUType = value; RaisePropertyChanged("DigitalScalePLUType"); }
        }

        /// <summary>
        /// 顶尖电子秤型号
        /// </summary>
        private string m_DigitalDiaoBaoScaleType="1";
        public virtual string DigitalDiaoBaoScaleType
        {
            get { return m_DigitalDiaoBaoScaleType; }
            set { m_DigitalDiaoBaoScaleType = value; RaisePropertyChanged("DigitalDiaoBaoScaleType"); }
        }


        /// <summary>
        /// 顶尖电子秤连接方式
        /// </summary>
        private string m_DigitalDiaoBaoPortType = "0-RS232";
        /// <summary>
        /// The default "0-RS232" combines a number and a label, separated by a dash, in one string.
        /// By contrast, PortType in the first region stores a bare "0".
        /// </summary>
        public virtual string DigitalDiaoBaoPortType
        {
            get { return m_DigitalDiaoBaoPortType; }
            set { m_DigitalDiaoBaoPortType = value; RaisePropertyChanged("DigitalDiaoBaoPortType"); }
        }


        /// <summary>
        /// 顶尖电子秤记录数
        /// </summary>
        private string m_DigitalDiaoBaoSamePLU="1";
        public virtual string DigitalDiaoBaoSamePLU
        {
            get { return m_DigitalDiaoBaoSamePLU; }
            set { m_DigitalDiaoBaoSamePLU = value; RaisePropertyChanged("DigitalDiaoBaoSamePLU"); }
        }

        /// <summary>
        /// Defaults to "1". No allowed set of values is defined in this class.
        /// </summary>
        private string m_DigitalScaleBarSelType = "1";
        /// <summary>
        /// 电子秤条码条件生成方式
        /// </summary>
        public string DigitalScaleBarSelType
        {
            get { return m_DigitalScaleBarSelType; }
            set { m_DigitalScaleBarSelType = value; RaisePropertyChanged("DigitalScaleBarSelType"); }
        }

        /// <summary>
        /// Defaults to "16". This is stored separately from DigitalScaleBarCodeFormat, which is not
        /// derived from it here.
        /// </summary>
        private string m_DigitalScaleBarCodeId = "16";
        /// <summary>
        /// 电子秤条码格式标识（院前）
        /// </summary>
        public string DigitalScaleBarCodeId
        {
            get { return m_DigitalScaleBarCodeId; }
            set { m_DigitalScaleBarCodeId = value; RaisePropertyChanged("DigitalScaleBarCodeId"); }
        }

        /// <summary>
        /// 电子秤金额保留位数(5-4-3-2-1-0)
        /// </summary>
        private string m_DigitalScaleAmountPrecision = "1";
        /// <summary>
        /// None of the precision properties enforces the range listed in its summary; any string is
        /// stored as given.
        /// </summary>
        public virtual string DigitalScaleAmountPrecision
        {
            get { return m_DigitalScaleAmountPrecision; }
            set { m_DigitalScaleAmountPrecision = value; RaisePropertyChanged("DigitalScaleAmountPrecision"); }
        }

        /// <summary>
        /// 电子秤数量保留位数(3-2-1-0)
        /// </summary>
        private string m_DigitalScaleNumsPrecision = "0";
        public virtual string DigitalScaleNumsPrecision
        {
            get { return m_DigitalScaleNumsPrecision; }
            set { m_DigitalScaleNumsPrecision = value; RaisePropertyChanged("DigitalScaleNumsPrecision"); }
        }

        /// <summary>
        /// 电子秤重量保留位数(3-2-1-0)
        /// </summary>
        private string m_DigitalScaleWeightPrecision = "1";
        public virtual string DigitalScaleWeightPrecision
        {
            get { return m_DigitalScaleWeightPrecision; }
            set { m_DigitalScaleWeightPrecision = value; RaisePropertyChanged("DigitalScaleWeightPrecision"); }
        }

        /// <summary>
        /// 电子秤价格保留位数(5-4-3-2-1-0)
        /// </summary>
        private string m_DigitalScalePricePrecision = "100.00";
        public virtual string DigitalScalePricePrecision
        {
            get { return m_DigitalScalePricePrecision; }
            set { m_DigitalScalePricePrecision = value; RaisePropertyChanged("DigitalScalePricePrecision"); }
        }
        /// <summary>
        /// Defaults to "1", and any text is accepted.
        /// </summary>
        private string m_GetWeightStabilizeMode = "1";
        /// <summary>
        /// 重量稳定判定方式
        /// </summary>
        public virtual string GetWeightStabilizeMode
        {
            get { return m_GetWeightStabilizeMode; }
            set { m_GetWeightStabilizeMode = value; RaisePropertyChanged("GetWeightStabilizeMode"); }
        }

        /// <summary>
        /// 去皮方式
        /// </summary>
        private string m_DecTareWeightMode = "0";
        /// <summary>
        /// Defaults to "0", and any text is accepted.
        /// </summary>
        public virtual string DecTareWeightMode
        {
            get { return m_DecTareWeightMode; }
            set { m_DecTareWeightMode = value; RaisePropertyChanged("DecTareWeightMode"); }
        }
        #endregion
    }
}

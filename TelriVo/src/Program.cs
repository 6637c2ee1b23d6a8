using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DeviceModels;
using Models.PrintModels;
using System;
using System.Windows;
using TelriVo.CommControls.TagTextBox;
using TelriVo.UI;
using TelriVo.ViewModels;

namespace TelriVo
{
    /// <summary>
    /// 程序入口及全局对象
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 系统参数
        /// </summary>
        public static SystemParam systemParam;

        /// <summary>
        /// 打印参数
        /// </summary>
        public static PrinterParam sysPrnParam;

        /// <summary>
        /// 电子秤参数
        /// </summary>
        public static ElectronicParam sysElecParam;

        /// <summary>
        /// 称重标签打印参数
        /// </summary>
        public static ElecPrnParam sysElecPrnParam;

        /// <summary>
        /// 钱箱客显副屏参数
        /// </summary>
        public static CashBoxParam sysCashBoxScreenParam;

        /// <summary>
        /// 登录窗口
        /// </summary>
        public static MainWindow MainWindow;

        /// <summary>
        /// 收银主界面
        /// </summary>
        public static ZMmain main;

        public static ZMmainVeiwModel zmmainVeiwModel;

        /// <summary>
        /// 副屏
        /// </summary>
        public static DeputyScreen DepScreen;

        /// <summary>
        /// 人脸识别的顾客显示窗口
        /// </summary>
        public static FaceOtherShow winFaceOtherShow;

        /// <summary>
        /// 设置界面的视图模型
        /// </summary>
        public static SetViewModel GlobalSetViewModel;

        /// <summary>
        /// 软键盘输入的目标文本框
        /// </summary>
        public static TagTextBox KeyBoardTagTax;

        /// <summary>
        /// 当前皮肤号（App 启动时合并的是 Skin1）
        /// </summary>
        public static string SystemStyle = "1";

        /// <summary>
        /// 微信刷脸服务是否初始化成功
        /// </summary>
        public static bool InitWeiXinFaceService;

        [STAThread]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();

            // 使用保存的皮肤
            t_bi_parameter_Model paraskin = DBBusiness.GetParameter(0, Constants.SYSTEM_STYLE);
            if (paraskin != null && !string.IsNullOrWhiteSpace(paraskin.value) && paraskin.value != SystemStyle)
            {
                SkinService.ChangeSkin(int.Parse(paraskin.value));
            }

            MainWindow = new MainWindow();
            app.Run(MainWindow);
        }

        /// <summary>
        /// 退出程序（返回后关闭）
        /// </summary>
        public static void Exit()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => Application.Current.Shutdown()));
        }
    }
}

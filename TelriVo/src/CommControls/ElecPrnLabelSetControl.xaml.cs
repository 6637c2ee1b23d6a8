/*
 * Edits the label-printing settings for weighed goods and saves them. The constructor builds the
 * printer and template choices and creates the two commands. It then loads the stored parameters
 * into CurrElecPrnLabelParam, builds the product-type tree, and makes the control its own
 * DataContext so the XAML binds to these properties. The label command checks the template choice
 * and permission, then either opens a dialog or starts label editing for the chosen template,
 * depending on whether a given process is running. Saving turns every non-null property of the
 * parameter object into a parameter row and writes them. It reloads Program.sysElecPrnParam, then
 * rebuilds the stored weighing show-type set from the ticked tree nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using TelriVo.ViewModels;
using SeviceLayer.InterfaceService;
using Models.DBModels;
using TelriVo.UI;
using ComBusinessLayer.IBaseBusiness;
using System.IO;
using System.Drawing.Printing;
using System.Windows.Automation.Provider;
using System.Diagnostics;
using TelriVo.CommControls.CMessageBox;
using System.Data;
using System.Reflection;
using TelriVo.CommControls.TreeViewCheckBox;
using TelriVo.CommControls;
using System.Windows.Threading;
namespace TelriVo.CommControls
{
    /// <summary>
    /// ElecPrnLabelSetControl.xaml 的交互逻辑
    /// </summary>
    public partial class ElecPrnLabelSetControl : BaseUserControl
    {
        #region 附加属性

        ///// <summary>
        ///// 记录菜单的长度
        ///// </summary>
        public virtual int TreeViewMineWidth { get { return m_TreeViewMineWidth; } set { m_TreeViewMineWidth = value; RaisePropertyChanged("TreeViewMineWidth"); } }
        /// <summary>
        /// Default width returned by TreeViewMineWidth until something sets it.
        /// </summary>
        private int m_TreeViewMineWidth = 400;


        private int m_CurrSetPageIndex;
        public int CurrSetPageIndex
        {
            get
            {
                return m_CurrSetPageIndex;
            }
            set
            {

                m_CurrSetPageIndex = value;
                RaisePropertyChanged("CurrSetPageIndex");
            }
        }


        /// <summary>
        /// Created up front because the constructor passes this exact instance to
        /// LoadElecPrnParameter; replacing it through the setter notifies bindings.
        /// </summary>
        private Models.DBModels.ElecPrnParam m_CurrElecPrnLabelParam = new Models.DBModels.ElecPrnParam();

        public Models.DBModels.ElecPrnParam CurrElecPrnLabelParam
        {
            get
            {
                return m_CurrElecPrnLabelParam;
            }
            set
            {

                m_CurrElecPrnLabelParam = value;
                RaisePropertyChanged("CurrElecPrnLabelParam");
            }


        }





        /// <summary>
        /// Filled once in the constructor; its first entry is the "NONE" placeholder, followed by
        /// the installed printers.
        /// </summary>
        private ObservableCollection<string> m_PrnNameList;
        public ObservableCollection<string> PrnNameList
        {
            get
            {
                return m_PrnNameList;
            }

            set
            {

                m_PrnNameList = value;
                RaisePropertyChanged("PrnNameList");


            }
        }



        /// <summary>
        /// Filled once in the constructor from the label template folder; see GetLabelRepName for
        /// the order.
        /// </summary>
        private ObservableCollection<string> m_LabelRepNameList;

        public ObservableCollection<string> LabelRepNameList
        {
            get
            {
                return m_LabelRepNameList;
            }

            set
            {

                m_LabelRepNameList = value;
                RaisePropertyChanged("LabelRepNameList");


            }

        }

        #endregion

        #region 命令

        public DelegateCommand LabelRepSignCommand { get; set; }

        public DelegateCommand SaveElecPrnSignCommand { get; set; }


        #endregion

        #region 属性



        /// <summary>
        /// A field initializer, so it already exists when the constructor body calls
        /// LoadElecPrnParameter.
        /// </summary>
        public IParamBusiness paraBusiness = new ComBusinessLayer.BaseBusiness.ParamBusiness();


        #endregion

        public UI.Set winSet;
        public ElecPrnLabelSetControl()
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();

                PrnNameList = GetPrnNameList();

                LabelRepNameList = GetLabelRepName();

                LabelRepSignCommand = new DelegateCommand(LabelRepSignCommandEvent);

                SaveElecPrnSignCommand = new DelegateCommand(SaveElecPrnSignCommandEvent);


                // Loads the parameters for the current SID into CurrElecPrnLabelParam before the
                // tree is built and before bindings are attached.
                paraBusiness.LoadElecPrnParameter(CommBusiness.GetSID(), CurrElecPrnLabelParam);



                Init();



                this.Loaded += new System.Windows.RoutedEventHandler(ElecPrnLabelSet_Loaded);


                // Set last: with the control as its own DataContext, the XAML bindings read the
                // lists, the commands and the loaded parameter from this object.
                this.DataContext = this;
            }
        }


        public void Init()
        {
            // Always opens on the first tab, then builds the product-type tree.
            ElecPrnTabControl.SelectedIndex = 0;
            iniElecProductTypeCode();

        }
        /// <summary>
        /// 初始化称重商品类型树
        /// </summary>
        public void iniElecProductTypeCode()
        {
            // InitWeightTree must leave at least one root item, because Items[0] is then read,
            // cast to TreeItem and expanded.
            tvwProductTypeShow.InitWeightTree();
            TelriVo.CommControls.TreeViewCheckBox.TreeItem productclassitemchecked = new TelriVo.CommControls.TreeViewCheckBox.TreeItem();

            productclassitemchecked = (TelriVo.CommControls.TreeViewCheckBox.TreeItem)tvwProductTypeShow.treeViewMine.Items[0];
            productclassitemchecked.IsExpanded = true;

        }
       
       

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }
        private void ElecPrnLabelSet_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sizes the tab control to the primary screen, keeping 140 units of height free for
            // the rest of the window.
            ElecPrnTabControl.Width = SystemParameters.PrimaryScreenWidth;
            ElecPrnTabControl.Height = SystemParameters.PrimaryScreenHeight - 140;
        }

        /// <summary>
        /// 获得标签打印格式
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<string> GetLabelRepName()
        {
            ObservableCollection<string> repNameList = new ObservableCollection<string>();
            // The LabelPrint\LabelSign folder must exist under the application base directory, or
            // GetFiles throws.
            string lablePath = AppDomain.CurrentDomain.BaseDirectory + @"LabelPrint\LabelSign\";
            DirectoryInfo Dir = new DirectoryInfo(lablePath);
            // The list starts with "NONE", then all .xml files, then all .rmf files, as file names
            // with extension. Example: a folder holding b.rmf and a.xml gives NONE, a.xml, b.rmf.
            repNameList.Add("NONE");
            foreach (FileInfo fileInfo in Dir.GetFiles("*.xml"))
            {
                repNameList.Add(fileInfo.Name);
            }

            foreach (FileInfo fileInfo in Dir.GetFiles("*.rmf"))
            {
                repNameList.Add(fileInfo.Name);
            }
            return repNameList;
        }

        /// <summary>
        /// 获得设备连接的打印机名称
        /// </summary>
        /// <returns></returns>
        private static ObservableCollection<string> GetPrnNameList()
        {
            ObservableCollection<string> prnNameList = new ObservableCollection<string>();
            prnNameList.Add("NONE");
            // InstalledPrinters yields printer names as strings; with no printers the list holds
            // only "NONE".
            foreach (string sPrinterName in PrinterSettings.InstalledPrinters)
            {
                prnNameList.Add(sPrinterName);
            }
            return prnNameList;
        }



        /// <summary>
        /// 设置标签
        /// </summary>
        /// <param name="obj"></param>
        private void LabelRepSignCommandEvent(object obj)
        {
            // Rejects a blank name, and any name that contains "NONE", not only the placeholder
            // itself; both cases show the same message.
            if (string.IsNullOrWhiteSpace(CurrElecPrnLabelParam.PrnLabelRepName))
            {
                CMessageBox.CMessageBox.Show("您还未选择标签格式！", 0, "");
                return;
            }
            if (CurrElecPrnLabelParam.PrnLabelRepName.Contains("NONE"))
            {
                CMessageBox.CMessageBox.Show("您还未选择标签格式！", 0, "");
                return;
            }

            // Needs the LabelSign permission; when it is refused the method returns without a
            // message of its own.
            PermissionResult permissionResult = CommViewModel.CheckPermission(ComBusinessLayer.BaseBusiness.EnumPermission
                            .LabelSign, null, true);
            if (!permissionResult.permission)
            {
                return;
            }

            bool isExitsOfflinePrn = false;
            // Looks for a running process with exactly this name; the loop stops at the first
            // match.
            Process[] allProcess = Process.GetProcesses();
            foreach (Process p in allProcess)
            {
                if (p.ProcessName.Equals("ZMPosPrn"))
                {
                    isExitsOfflinePrn = true;
                    break;
                }
            }

            if (isExitsOfflinePrn)//标签打印程序正在运行
            {
                // When that process runs, a message is sent to it first, and then the Set dialog
                // opens with argument 1. ShowDialog blocks until the dialog closes, and winSet is
                // cleared afterwards.
                SeviceLayer.InterfaceService.ZMPrnSaleDLL.DLLSendMessage("TFZMPosPrn", "云专卖条码标签打印 V1.0.0.1001", "LabelFormMaxSize");
                winSet = null;
                winSet = new Set(1);
                winSet.ShowDialog();
                winSet = null;
            }
            else
            {
                // Otherwise the chosen template name is passed to StartOrEndElecLabel with true.
                CommViewModel.StartOrEndElecLabel(this.CurrElecPrnLabelParam.PrnLabelRepName, true);
            }
        }

        /// <summary>
        /// 保存标签设置
        /// </summary>
        /// <param name="obj"></param>
        private void SaveElecPrnSignCommandEvent(object obj)
        {
            List<t_bi_parameter_Model> listParaModel = new List<t_bi_parameter_Model>();
            new ComBusinessLayer.BaseBusiness.ParamBusiness();
            //先做属性修改
            List<t_bi_parameter_Model> listParaModelSales = new List<t_bi_parameter_Model>();
            // Reflection covers every public property of the parameter object. Each non-null value
            // becomes one row: code is the property name, value is its ToString, and type is
            // SYS_ElecPRNPARAM. Example: PrnLabelRepName "a.xml" gives code "PrnLabelRepName" and
            // value "a.xml". A null property produces no row.
            PropertyInfo[] pisSale = CurrElecPrnLabelParam.GetType().GetProperties();
            foreach (PropertyInfo pi in pisSale)
            {
                string Name = pi.Name;
                string Value = "";
                object obj1 = pi.GetValue(CurrElecPrnLabelParam, null);
                if (obj1 != null)
                {
                    Value = obj1.ToString();
                    t_bi_parameter_Model paraModel = new t_bi_parameter_Model();
                    paraModel.sid = CommBusiness.GetSID();
                    paraModel.spid = CommBusiness.GetSPID();
                    paraModel.code = Name;
                    paraModel.value = Value;
                    paraModel.type = Constants.SYS_ElecPRNPARAM;
                    listParaModelSales.Add(paraModel);
                }
            }

            listParaModel.AddRange(listParaModelSales);
            ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(listParaModel);
            // Reloaded after the write, so Program.sysElecPrnParam holds the values just saved.
            Program.sysElecPrnParam = paraBusiness.InitElecPrnParameter();


            //更新范围
            //先把之前的设置清除
            productBusiness.DelAllWeightShowType();

            List<t_bi_type_Model> TempListType = new List<t_bi_type_Model>();




            //获取勾选

            foreach (TreeItem productclassitem in tvwProductTypeShow.treeViewMine.Items)
            {


                if (productclassitem.children.Count > 0)
                {

                    List<TreeItem> productclassitemPList = productclassitem.children.ToList();
                    //所有大类
                    foreach (TreeItem productclassitemP in productclassitemPList)
                    {
                        if (productclassitemP.IsChecked == true)
                        {
                            // A ticked node with a blank typeid is skipped rather than queried.
                            if (!string.IsNullOrWhiteSpace(productclassitemP.typeid))
                            {
                                // The full type record is looked up by typeid and stored; the same
                                // lookup repeats at each of the three levels.
                                t_bi_type_Model model = productBusiness.QueryType(productclassitemP.typeid);

                                TempListType.Add(model);
                            }


                        }
                        if (productclassitemP.children.Count > 0)
                        {
                            List<TreeItem> productclassitemCList = productclassitemP.children.ToList();
                            //所有类型
                            foreach (TreeItem productclassitemC in productclassitemCList)
                            {
                                if (productclassitemC.IsChecked == true)
                                {
                                    if (!string.IsNullOrWhiteSpace(productclassitemC.typeid))
                                    {
                                        t_bi_type_Model model = productBusiness.QueryType(productclassitemC.typeid);

                                        TempListType.Add(model);
                                    }

                                }
                                if (productclassitemC.children.Count > 0)
                                {
                                    List<TreeItem> productclassitemCCList = productclassitemC.children.ToList();
                                    //所有品牌
                                    foreach (TreeItem productclassitemCC in productclassitemCCList)
                                    {
                                        if (productclassitemCC.IsChecked == true)
                                        {
                                            if (!string.IsNullOrWhiteSpace(productclassitemCC.typeid))
                                            {
                                                t_bi_type_Model model = productBusiness.QueryType(productclassitemCC.typeid);

                                                TempListType.Add(model);


                                            }

                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }

            // Only a non-empty list is written.
            if (TempListType.Count() > 0)
            {
                productBusiness.SaveAllWeightShowTypeSet(TempListType);
            }
            // The success message also appears when no type was ticked, in which case the
            // show-type set has just been cleared.
            CMessageBox.CMessageBox.ShowOK("称重标签设置保存成功！", "", 0);
        }
    }
}

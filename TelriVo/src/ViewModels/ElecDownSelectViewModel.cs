/*
 * Backs the dialog where the user picks scales and sends them product data. The constructor
 * numbers the caller's device list and selects every row. It also decides which panels to show
 * from the configured scale name. The add, delete and save commands edit the device rows, and
 * delete and save rewrite the stored device table from the rows that remain. Download and export
 * share state on Program.zmmainVeiwModel: SetSelDownList builds CurrProdSelDownList from the
 * selected rows of CurrProdDownList and patches their prices. During a download, the global unit
 * and export-path settings are temporarily replaced and restored afterwards.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DeviceModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using Models;
using System.Windows.Threading;
using TelriVo.UI;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Models.DBModels;
using System.Timers;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 电子秤下传数据选择
    /// </summary>
    public class ElecDownSelectViewModel : BaseViewModel
    {
        public int index = 0;
        public int RowCount = 11;
        /// <summary>
        /// Upper end of the progress value; a download finishes by setting NowValue to it.
        /// </summary>
        private double m_MaxValue = 99;
        public virtual double MaxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        /// <summary>
        /// Progress shown during a download: raised by 20 before the send, then set to MaxValue
        /// after the result is shown.
        /// </summary>
        private double m_NowValue;
        public virtual double NowValue
        {
            get { return m_NowValue; }
            set
            {
                m_NowValue = value;
                RaisePropertyChanged("NowValue");
            }
        }

        private ObservableCollection<t_bi_product_Model> m_Productlist = new ObservableCollection<t_bi_product_Model>();
        public ObservableCollection<t_bi_product_Model> Productlist
        {
            get { return m_Productlist; }
            set
            {
                m_Productlist = value;
                RaisePropertyChanged("Productlist");
            }
        }

        private int maxnum { get; set; }

        /// <summary>
        /// Visible only for the one scale name checked in the constructor after the switch.
        /// </summary>
        private Visibility m_ElecModelVisibility = Visibility.Collapsed;
        public Visibility ElecModelVisibility
        {
            get { return m_ElecModelVisibility; }
            set
            {
                m_ElecModelVisibility = value;
                RaisePropertyChanged("ElecModelVisibility");
            }
        }

        /// <summary>
        /// Visible when the scale name contains either of the two substrings checked in the
        /// constructor.
        /// </summary>
        private Visibility m_EleDownHotKeyVisibility = Visibility.Collapsed;
        public Visibility EleDownHotKeyVisibility
        {
            get { return m_EleDownHotKeyVisibility; }
            set
            {
                m_EleDownHotKeyVisibility = value;
                RaisePropertyChanged("EleDownHotKeyVisibility");
            }
        }



        /// <summary>
        /// Visible only for scale names listed in the constructor's switch; every other name leaves
        /// it collapsed.
        /// </summary>
        private Visibility m_ElecDownVisibility = Visibility.Collapsed;
        public Visibility ElecDownVisibility
        {
            get { return m_ElecDownVisibility; }
            set
            {
                m_ElecDownVisibility = value;
                RaisePropertyChanged("ElecDownVisibility");
            }
        }
       
        private ObservableCollection<ElecDevItem> m_ElecDevList;

        public ObservableCollection<ElecDevItem> ElecDevList
        {
            get { return m_ElecDevList; }
            set
            {
                m_ElecDevList = value;
                RaisePropertyChanged("ElecDevList");
            }
        }
        /// <summary>
        /// Rebuilt on each partial delete to hold the rows being removed. This keeps the removals
        /// off the collection that is being enumerated.
        /// </summary>
        private ObservableCollection<ElecDevItem> m_DelElecDevList;

        public ObservableCollection<ElecDevItem> DelElecDevList
        {
            get { return m_DelElecDevList; }
            set
            {
                m_DelElecDevList = value;
                RaisePropertyChanged("DelElecDevList");
            }
        }
        /// <summary>
        /// Bound to the select-all box. AllClickCommandEvent copies its current value onto every
        /// row.
        /// </summary>
        private bool m_selectALL;/// <summary>
                                  /// 是否全选
                                  /// </summary>
        public virtual bool selectALL
        {
            get { return m_selectALL; }
            set
            {
                m_selectALL = value;
                RaisePropertyChanged("selectALL");
            }
        }

        public DelegateCommand AddCommand { get; set; }
        public DelegateCommand DelCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand DownloadCommand { get; set; }

        public DelegateCommand ExportCommand { get; set; }
        public DelegateCommand SelectPathCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand AllClickCommand { get; set; }
        /// <summary>
        /// Both actions are kept in _closeAction and _OkcloseAction. Eleclist itself becomes
        /// ElecDevList, so later adds and removes change the caller's collection.
        /// </summary>
        public ElecDownSelectViewModel(ObservableCollection<ElecDevItem> Eleclist ,Action closeAction, Action OkcloseAction)
        {
            AddCommand = new DelegateCommand(new Action<object>(AddCommandEvent));
            DelCommand = new DelegateCommand(new Action<object>(DelCommandEvent));
            SaveCommand = new DelegateCommand(new Action<object>(SaveCommandEvent));
            DownloadCommand = new DelegateCommand(new Action<object>(DownloadCommandEvent));
            ExportCommand = new DelegateCommand(new Action<object>(ExportCommandEvent));
            CloseCommand = new DelegateCommand(new Action<object>(CloseCommandEvent));
            AllClickCommand = new DelegateCommand(new Action<object>(AllClickCommandEvent));
            SelectPathCommand = new DelegateCommand(new Action<object>(SelectPathCommandEvent));
            

            // Each listed name makes the download panel visible; the grouped cases differ only in
            // how they are grouped.
            switch (CommBusiness.sysElecParam.DigitalScaleName)
            {
                   
                case "大华电子秤TM5位单价":
                case "大华电子秤TM5位单价格式1":
                case "大华电子秤TM5位单价格式2":
                case "大华电子秤TM5位单价TM系列":
                    
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "大华电子秤TM6位单价":
                case "大华电子秤TM6位单价格式1":
                case "大华电子秤TM6位单价格式2":
                case "大华电子秤TM6位单价TM系列":

                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "大华电子秤TM07年新版":
                case "大华电子秤TM07年新版格式1":
                case "大华电子秤TM07年新版格式2":
                case "大华电子秤TM07年新版TM系列":

                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "容大_RLS1000":
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "容大格式1":
                  
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "寺岗SM-110":
            
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "耐克斯ADS-P":

                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "商盛电子秤-SS01":
              
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "托利多格式1":
                case "托利多格式3":
                case "托利多格式PLUS":
                 
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "托利多通用格式":
                 
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "托利多格式MTScaleKey":
                
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "太航格式1":
                case "太航格式3":
                case "太航格式4":
                case "太航格式5":
             
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "太航格式2":
                
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "数衡格式1":
                 
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "数衡格式2":
                
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "友声格式1":
                  
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "迪宝格式1":
               
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "顶尖格式1":
                case "顶尖LS6格式1":
                case "顶尖格式2":
                case "顶尖LS6格式2":
   
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "顶尖新SDK格式":
                case "顶尖新SDK格式3":
                case "顶尖LS6新SDK格式":
                case "顶尖AclasSDK格式":
                
                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "壹佳一C-L1":

                    ElecDownVisibility = Visibility.Visible;
                    break;
                case "佰伦斯":

                    ElecDownVisibility = Visibility.Visible;
                    break;
                default:
                    ElecDownVisibility = Visibility.Collapsed;
                    break;
            }

            if (CommBusiness.sysElecParam.DigitalScaleName == "商盛电子秤-SS01")
            {
                ElecModelVisibility = Visibility.Visible;
            }
            else
            {
                ElecModelVisibility = Visibility.Collapsed;
            }


            if (CommBusiness.sysElecParam.DigitalScaleName.Contains("顶尖") || CommBusiness.sysElecParam.DigitalScaleName.Contains("容大"))
            {
                EleDownHotKeyVisibility = Visibility.Visible;
            }
            else
            {
                EleDownHotKeyVisibility = Visibility.Collapsed;
            }
            // Rows are numbered from 1 in list order, e.g. three devices get 1, 2 and 3.
            int i = 1;

            foreach (var item in Eleclist)
            {

                item.rowno = i;
                i++;
            }

            ElecDevList = Eleclist;
            // Every device starts selected, but selectALL is not set here, so the select-all box
            // stays false until clicked.
            SelectALLElecDev(true);
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
        }
        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="select"></param>
        private void SelectALLElecDev(bool select)
        {
            foreach (var item in ElecDevList)
            {
                item.IsSelected = select;
            }
        }
        /// <summary>
        /// Adds a blank device row for the configured scale type, numbered one past the current
        /// count (e.g. 4 when three rows exist). Existing rows are not renumbered after deletions.
        /// </summary>
        private void AddCommandEvent(object obj)
        {
            ElecDevItem DevItem = new ElecDevItem(CommBusiness.sysElecParam.DigitalScaleName);
            DevItem.rowno = ElecDevList.Count + 1;
            ElecDevList.Add(DevItem);

        }

        /// <summary>
        /// Removes the selected rows, then rewrites the stored device table from the remaining rows
        /// and reports success. The rewrite also runs when nothing was selected or the user
        /// declined to clear all rows.
        /// </summary>
        private void DelCommandEvent(object obj)
        {
          
            if (ElecDevList.Count > 0)
            {


                // When every row is selected, the whole list is cleared, but only after the user
                // confirms.
                if (ElecDevList.ToList().FindAll(c => c.IsSelected == true).Count == ElecDevList.Count)
                {
                    if (CMessageBox.Show(Constants.DeleteAllElecWarning, CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                    {
                        ElecDevList.Clear();
                    }

                }
                else if (ElecDevList.Count > 0)
                {
                    this.DelElecDevList = new ObservableCollection<ElecDevItem>();
                    this.DelElecDevList.Clear();
                    // The selected rows are copied first, so removing them does not alter the
                    // collection while it is being iterated.
                    foreach (var item in ElecDevList.ToList().FindAll(c => c.IsSelected == true))
                    {


                        DelElecDevList.Add(item);
                    }

                    if (DelElecDevList.Count > 0)
                    {
                        foreach (ElecDevItem detail in DelElecDevList)
                        {

                            ElecDevList.Remove(detail);
                        }
                    }

                }
            }
            // The stored table is replaced wholesale: all stored devices are deleted, then each
            // current row is inserted.
            electronicBusiness.DeleteElecDev();
            foreach (var item in ElecDevList)
            {
                electronicBusiness.InsertElecDev(item);
            }
            CMessageBox.ShowOK(Constants.DeleteSuccessfully);

        }

        /// <summary>
        /// Persists the current device rows by deleting every stored device and inserting each row.
        /// An empty list leaves the store empty.
        /// </summary>
        private void SaveCommandEvent(object obj)
        {
            electronicBusiness.DeleteElecDev();
            foreach (var item in ElecDevList)
            {
                electronicBusiness.InsertElecDev(item);
            }
           

                CMessageBox.ShowOK(Constants.SaveSuccessfully);
           
        }

        /// <summary>
        /// Exports the selected products in the saved scale format, as the download does, and shows
        /// the result.
        /// </summary>
        private void ExportCommandEvent(object obj)
        {
            // The selection must be rebuilt first, because the export reads CurrProdSelDownList.
            // The scale name comes from CurrElecDownParam, not from the device rows.
            SetSelDownList();
            ElecDownloadRet ElecExportReturn = electronicBusiness.ElecExportProc(Program.zmmainVeiwModel.CurrElecDownParam.DigitalScaleName, Program.zmmainVeiwModel.CurrProdSelDownList);
            if (ElecExportReturn.DownloadSuccess == true)
            {
                System.Windows.MessageBox.Show(Constants.ExportDataSuccess + "；" + ElecExportReturn.DownloadRetStr);
            }
            else
            {
                System.Windows.MessageBox.Show(ElecExportReturn.DownloadRetStr);
            }
        }
        /// <summary>
        /// The selected products, with the newer prices and promotion dates, for a download or an export.
        /// </summary>
        private void SetSelDownList()
        {
            // The old collection is emptied before being replaced, so anything still holding it
            // sees no items.
            Program.zmmainVeiwModel.CurrProdSelDownList.Clear();
            Program.zmmainVeiwModel.CurrProdSelDownList = BaseHelper.ToObservableCollection(Program.zmmainVeiwModel.CurrProdDownList.Where(c => c.IsSelected == true));
            // For each product in NewElecDownProcutLit that is also selected, the selling price,
            // promotion price and promotion times are copied in. A product id that is not selected
            // is skipped. If two selected items share a product id, only the first one found is
            // updated.
            foreach (t_bi_product_Model itemdowndetail in CommBusiness.NewElecDownProcutLit)
            {
                if (Program.zmmainVeiwModel.CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid) != null)
                {
                    Program.zmmainVeiwModel.CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid).sellprice = itemdowndetail.sellprice;
                    Program.zmmainVeiwModel.CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid).promotionprice = itemdowndetail.promotionprice;
                    Program.zmmainVeiwModel.CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid).promotionbegintime = itemdowndetail.promotionbegintime;
                    Program.zmmainVeiwModel.CurrProdSelDownList.FirstOrDefault(c => c.productid == itemdowndetail.productid).promotionendtime = itemdowndetail.promotionendtime;
                }
            }
        }
        private void DownloadCommandEvent(object obj)
        {

            // At least one device must be selected; otherwise the method shows a prompt and stops
            // before touching any settings.
            if (ElecDevList.ToList().FindAll(c => c.IsSelected == true).Count <= 0)
            {
                CMessageBox.Show(Constants.SelectElecFirst);
                return;
            }
            // The global unit and export path are saved here and written back after the result
            // message, so the download's values do not remain in sysElecParam.
            string olddigitalScaleUnit = CommBusiness.sysElecParam.DigitalScaleUnit;
            string oldDigitalScaleDefaultExport = CommBusiness.sysElecParam.DigitalScaleDefaultExport;

            // The export path always comes from the first row in the list, whether or not that row
            // is selected.
            Program.zmmainVeiwModel.CurrElecDownParam.DigitalScaleDefaultExport = ElecDevList[0].logpath;
            CommBusiness.sysElecParam.DigitalScaleUnit = Program.zmmainVeiwModel.CurrElecDownParam.DigitalScaleUnit;
            CommBusiness.sysElecParam.DigitalScaleDefaultExport = Program.zmmainVeiwModel.CurrElecDownParam.DigitalScaleDefaultExport;

            CommViewModel.ElecDownSetBottem();

            NowValue += 20;

            SetSelDownList();



            // Only the selected device rows are passed. The product list is the one SetSelDownList
            // just built.
            ElecDownloadRet ElecDownReturn = electronicBusiness.ElecDownLoadProc(Program.zmmainVeiwModel.CurrElecDownParam.DigitalScaleName, Program.zmmainVeiwModel.CurrProdSelDownList,
                BaseHelper.ToObservableCollection(ElecDevList.ToList().FindAll(c => c.IsSelected == true)
                ));


            // For scale names containing the first checked substring, a failure message gets a
            // fixed prefix. Otherwise the returned text is shown as is. Success is reported the
            // same way in both branches.
            if (Program.zmmainVeiwModel.CurrElecDownParam.DigitalScaleName.Contains("顶尖"))
            {
                if (ElecDownReturn.DownloadSuccess == true)
                {
                    System.Windows.MessageBox.Show(Constants.ExportDataSuccess + "；" + ElecDownReturn.DownloadRetStr);
                }
                else
                {
                    System.Windows.MessageBox.Show("还未下传到秤：" + ElecDownReturn.DownloadRetStr);
                }
            }
            else
            {
                if (ElecDownReturn.DownloadSuccess == true)
                {
                    System.Windows.MessageBox.Show(Constants.ExportDataSuccess + "；" + ElecDownReturn.DownloadRetStr);
                }
                else
                {
                    System.Windows.MessageBox.Show(ElecDownReturn.DownloadRetStr);
                }
            }


            CommBusiness.sysElecParam.DigitalScaleUnit = olddigitalScaleUnit;
            CommBusiness.sysElecParam.DigitalScaleDefaultExport = oldDigitalScaleDefaultExport;
            // Marks the progress as complete, e.g. 0 rises to 20 before the send, then jumps to
            // 99.
            NowValue = MaxValue;



        }

        /// <summary>
        /// 选择路径
        /// </summary>
        /// <param name="obj"></param>
        public void SelectPathCommandEvent(object obj)
        {
            // The dialog opens at the current default export location, filters to .txt files and
            // suggests the name "output".
            System.Windows.Forms.SaveFileDialog sa = new System.Windows.Forms.SaveFileDialog();
            sa.InitialDirectory = CommBusiness.sysElecParam.DigitalScaleDefaultExport;
            sa.Filter = "txt文件(*.txt)|*.txt";
            sa.FileName = "output";
            // On OK, the full chosen file path becomes every row's logpath and the global default
            // export. Cancelling changes nothing.
            if (sa.ShowDialog() == DialogResult.OK)
            {
                foreach (var item in ElecDevList)
                {
                    item.logpath = sa.FileName;
                }
                CommBusiness.sysElecParam.DigitalScaleDefaultExport = sa.FileName;
            }
        
        }

        /// <summary>
        /// 全选事件
        /// </summary>
        /// <param name="obj"></param>
        public void AllClickCommandEvent(object obj)
        {
            // The binding has already updated selectALL by the time this runs. Both branches copy
            // that value onto every row and raise the property change again.
            if (selectALL == false)
            {
                selectALL = false;

                foreach (var item in ElecDevList)
                {

                    item.IsSelected = false;
                }

            }
            else
            {
                selectALL = true;
                foreach (var item in ElecDevList)
                {
                    item.IsSelected = true;
                }
            }
        }
        private void CloseCommandEvent(object obj)
        {
            // Closing goes through BaseClose.
            this.BaseClose();


        }

        
    }
}

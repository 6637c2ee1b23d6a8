/*
 * Backs a dialog that recharges member accounts in bulk from an Excel sheet. importCommand reads
 * the first sheet of an .xls workbook and looks up each row's member code. It records the pay and
 * gift amounts, and it flags problem rows with a message instead of dropping them. Rows are
 * appended to MemberList, so repeated imports add up. Import, reset and delete each refresh the
 * totals through CalcTotalCount. OK runs BatchRecharge, which validates, asks for confirmation and
 * sends only unflagged rows with the cash pay method and BillNo. The dialog closes only when that
 * succeeds. DownExcelFileCommand copies a blank template for the user.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 会员充值导入
    /// </summary>
    public class MemberBatchRechargeImportViewModel : BaseViewModel
    {

        #region 属性

        /// <summary>
        /// Rows shown to the user. A row with a non-blank message is an error row that the recharge
        /// skips, but it is still counted in both totals.
        /// </summary>
        private ObservableCollection<MemberInfoModel> m_MemberList = new ObservableCollection<MemberInfoModel>();
        /// <summary>
        /// 导入会员列表
        /// </summary>
        public ObservableCollection<MemberInfoModel> MemberList
        {
            get { return m_MemberList; }
            set
            {
                m_MemberList = value;
                this.RaisePropertyChanged("MemberList");
            }
        }
        private int m_MemberTotalCount;
        /// <summary>
        /// 会员总数
        /// </summary>
        public int MemberTotalCount
        {
            get { return m_MemberTotalCount; }
            set
            {
                m_MemberTotalCount = value;
                this.RaisePropertyChanged("MemberTotalCount");

            }
        }

        /// <summary>
        /// Recomputed by CalcTotalCount as the sum of payamt over every row, flagged rows included.
        /// </summary>
        private decimal m_TotalAmount;
        /// <summary>
        /// 会员充值总额
        /// </summary>
        public decimal TotalAmount
        {
            get { return m_TotalAmount; }
            set
            {
                m_TotalAmount = value;
                this.RaisePropertyChanged("TotalAmount");

            }
        }

        /// <summary>
        /// Set to null after a delete, so the selection never refers to a removed row.
        /// </summary>
        public MemberInfoModel m_CurrentMember;
        /// <summary>
        /// 导入会员列表当前管理会员
        /// </summary>
        public MemberInfoModel CurrentMember
        {
            get { return m_CurrentMember; }
            set
            {
                m_CurrentMember = value;
                this.RaisePropertyChanged("CurrentMember");
            }
        }


        /// <summary>
        /// Fetched once when the dialog is created and passed to the batch recharge call.
        /// </summary>
        public string BillNo;

        #endregion

        /// <summary>
        /// 关闭命令
        /// </summary>
        public Models.Commands.DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// OK命令
        /// </summary>
        public Models.Commands.DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 导入命令
        /// </summary>
        public Models.Commands.DelegateCommand ImportCommand { get; set; }

        /// <summary>
        /// 清空命令
        /// </summary>
        public Models.Commands.DelegateCommand ResetCommand { get; set; }

        /// <summary>
        /// 删除会员命令
        /// </summary>
        public Models.Commands.DelegateCommand MemberDeleteCommand { get; set; }

        /// <summary>
        /// 下载模板
        /// </summary>
        public Models.Commands.DelegateCommand DownExcelFileCommand { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        public MemberBatchRechargeImportViewModel(Action closeAction, Action OkcloseAction)
        {

            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);

            OKCommand = new Models.Commands.DelegateCommand(oKCommand);

            ImportCommand = new Models.Commands.DelegateCommand(importCommand);

            ResetCommand = new Models.Commands.DelegateCommand(resetCommand);

            MemberDeleteCommand = new Models.Commands.DelegateCommand(memberDeleteCommand);

            DownExcelFileCommand = new Models.Commands.DelegateCommand(downExcelFileCommand);

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;

            BillNo = memberBusiness.GetMemberBillNo();
        }

        private void Closecommand(object obj)
        {
            this.BaseClose();
        }

        private void oKCommand(object obj)
        {
            // A negative result means a check failed, the user declined, or the service reported
            // failure. In each case the dialog stays open and the list is kept.
            int iRtn = BatchRecharge();
            if (iRtn < 0)
            {
                return;
            }
            this.BaseOkClose();
        }

        /// <summary>
        /// 批量充值
        /// </summary>
        /// <returns></returns>
        private int BatchRecharge()
        {
            if (MemberList.Count() <= 0)
            {
                CommControls.CMessageBox.CMessageBox.Show("请导入会员充值数据", 0);
                return -1;
            }

            // If every row carries a message, nothing is left to recharge.
            if (MemberList.Where(c => string.IsNullOrWhiteSpace(c.message)).Count() <= 0)
            {
                CommControls.CMessageBox.CMessageBox.Show("已导入的充值数据全部异常", 0);
                return -1;
            }

            // Every unflagged row is checked: a zero pay amount or a negative gift
            // amount stops the whole batch. Negative pay amounts pass here and are confirmed next.
            foreach (MemberInfoModel v in MemberList.Where(c => string.IsNullOrWhiteSpace(c.message)))
            {
                if (v.payamt == 0)
                {
                    CommControls.CMessageBox.CMessageBox.Show("会员[" + v.vipno + "]充值金额不正确", 0);
                    return -1;
                }
                else if (v.giveamt < 0)
                {
                    CommControls.CMessageBox.CMessageBox.Show("会员[" + v.vipno + "]赠送金额不正确", 0);
                    return -1;
                }
            }

            // This search covers all rows, flagged ones too. Only the first negative row is named,
            // and one Yes accepts every negative row. With rows of -50 and -20, only the -50
            // member is shown.
            MemberInfoModel vipNagtive = MemberList.FirstOrDefault(c => c.payamt < 0);
            if (vipNagtive != null)
            {
                if (CommControls.CMessageBox.CMessageBox.Show("会员[" + vipNagtive.vipno + "]充值金额为负数\r\n是否继续导入？", "", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }

            // When error rows exist, the user is told they will be skipped. Otherwise a plain
            // confirmation is asked instead.
            int iErrCount = MemberList.Where(c => !string.IsNullOrWhiteSpace(c.message)).Count();
            if (iErrCount > 0)
            {
                if (CommControls.CMessageBox.CMessageBox.Show("当前含[" + iErrCount + "]条异常数据\r\n系统将自动忽略异常会员\r\n异常会员将不会充值\r\n是否批量充值？", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }
            else if (CommControls.CMessageBox.CMessageBox.Show("是否批量充值", "", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
            {
                return -1;
            }
            // Every batch is recorded against the cash pay method.
            PaywayinfoModel paywayModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(Constants.PAY_CASH);
            List<MemberInfoModel> memberList = new List<MemberInfoModel>();
            // memberList receives only the unflagged rows. The earlier checks guarantee at least
            // one.
            if (MemberList.Where(c => string.IsNullOrWhiteSpace(c.message)).Count() > 0)
            {
                memberList = MemberList.Where(c => string.IsNullOrWhiteSpace(c.message)).ToList();
            }
            var result = memberBusiness.MemberBatchAddMoney(memberList, paywayModel, null, 0, 0, "", BillNo, 2, 0, "");
            if (!result.Success)
            {
                CommControls.CMessageBox.CMessageBox.Show(result.Message, 0);
                return -1;
            }
            CommControls.CMessageBox.CMessageBox.ShowOK(Constants.OperSuccessfully, "批量充值", 0);
            return 1;
        }

        /// <summary>
        /// 导入充值数据Excel
        /// </summary>
        /// <param name="obj"></param>
        private void importCommand(object obj)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.Title = "请选择要导入的文件";
            openFileDialog.Filter = "导入文件(*.xls;*.txt)|*.xls;*.txt";
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }
            string sPath = openFileDialog.FileName;

            FileStream fs = null;
            ISheet sheet = null;
            IWorkbook workbook = null;

            try
            {
                fs = File.Open(sPath, FileMode.Open, FileAccess.Read);

                workbook = new HSSFWorkbook(fs);
                if (null == workbook)
                {
                    Log4NetService.NotesToFile("创建HSSFWorkbook 失败");
                    return;
                }
                sheet = workbook.GetSheetAt(0);
                if (null == sheet)
                {
                    Log4NetService.NotesToFile("workbook.GetSheetAt 失败");
                    return;
                }

                // Row 0 is treated as a header and skipped. LastRowNum is the index of the last
                // row, hence the <= comparison.
                for (int i = 1; i <= sheet.LastRowNum; i++)
                {
                    IRow row = sheet.GetRow(i);
                    if (null == row)
                        continue;
                    MemberInfoModel memberModel = null;
                    string sVipNO = "";
                    // Columns are read relative to the first cell: that cell is the member code,
                    // the next is the pay amount and the one after is the gift amount. Any further
                    // columns are ignored.
                    for (int c = row.FirstCellNum; c < row.LastCellNum; c++)
                    {
                        if (null != row.GetCell(c))
                        {
                            string sRowData = row.GetCell(c).ToString().Trim();
                            // If the first cell is blank, no lookup happens. memberModel stays
                            // null and the row becomes a "member not found" row with an empty
                            // code.
                            if (string.IsNullOrWhiteSpace(sRowData))
                            {
                                continue;
                            }
                            if (c == row.FirstCellNum)
                            {
                                sVipNO = sRowData;
                                // One lookup per row. When it returns null, the break stops
                                // reading the row's remaining cells.
                                memberModel = memberBusiness.QueryVIPByCode(sVipNO);
                                if (memberModel == null)
                                {
                                    break;
                                }
                            }
                            if (memberModel != null)
                            {
                                if (c == row.FirstCellNum + 1)
                                {
                                    decimal dCardPrice = 0;
                                    // TryParse leaves 0 on failure, so text such as "abc" gives
                                    // payamt 0. BatchRecharge later rejects a pay amount of 0.
                                    decimal.TryParse(sRowData, out dCardPrice);
                                    memberModel.payamt = dCardPrice;
                                    continue;
                                }
                                if (c == row.FirstCellNum + 2)
                                {
                                    decimal dgiveamt = 0;
                                    decimal.TryParse(sRowData, out dgiveamt);
                                    memberModel.giveamt = dgiveamt;
                                    continue;
                                }
                            }
                        }
                    }
                    if (memberModel != null)
                    {
                        // The duplicate check compares vipid with rows already in the list,
                        // including rows from earlier imports. The first occurrence stays
                        // unflagged, and the later one is added with a message.
                        MemberInfoModel curVip = MemberList.FirstOrDefault(c => c.vipid == memberModel.vipid);
                        if (curVip != null)
                        {
                            memberModel.message = "重复会员";
                        }
                        // Only cardstatus 1 is accepted. A status message replaces a duplicate
                        // message, and values other than 0, 2 and 3 get a generic status message.
                        if (memberModel.cardstatus != 1)
                        {
                            switch (memberModel.cardstatus)
                            {
                                case 0:
                                    {
                                        memberModel.message = "会员未发行";
                                        break;
                                    }

                                case 2:
                                    {
                                        memberModel.message = "会员已挂失";
                                        break;
                                    }

                                case 3:
                                    {
                                        memberModel.message = "会员已作废";
                                        break;
                                    }

                                default:
                                    {
                                        memberModel.message = "会员状态异常";
                                        break;
                                    }

                            }
                        }
                        MemberList.Add(memberModel);
                    }
                    else
                    {
                        // A row whose code was not found is still listed, so the user can see
                        // which codes failed.
                        memberModel = new MemberInfoModel();
                        memberModel.vipno = sVipNO;
                        memberModel.message = "会员不存在";
                        MemberList.Add(memberModel);
                    }
                }
                // This counts error rows across the whole list, not only the rows added by this
                // import.
                int iErrCount = MemberList.Where(c => !string.IsNullOrWhiteSpace(c.message)).Count();
                if (iErrCount > 0)
                {
                    CommControls.CMessageBox.CMessageBox.Show("本次导入发现[" + iErrCount + "]条异常数据\r\n请查看备注栏", 0);
                }
                CalcTotalCount();
            }
            catch (Exception ex)
            {
                // Rows added before the exception stay in MemberList.
                CommControls.CMessageBox.CMessageBox.Show("充值导入失败", 0);
                Log4NetService.NotesToFile(string.Concat("充值导入失败：" ,ex.ToString()));
            }
            finally
            {
                // Runs on every path, early returns included, so the file handle is always
                // released.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// 清空导入数据
        /// </summary>
        /// <param name="obj"></param>
        private void resetCommand(object obj)
        {
            if (MemberList.Count <= 0)
            {
                return;
            }
            if (CommControls.CMessageBox.CMessageBox.Show("是否清空会员", "", CommControls.CMessageBox.CMessageBoxButton.YesNO) != CommControls.CMessageBox.CMessageBoxResult.Yes)
            {
                return;
            }
            MemberList.Clear();
            CalcTotalCount();
        }

        /// <summary>
        /// 删除选择的会员
        /// </summary>
        /// <param name="obj"></param>
        private void memberDeleteCommand(object obj)
        {
            // With nothing selected, only the totals are refreshed.
            if (CurrentMember != null)
            {
                MemberList.Remove(CurrentMember);
                CurrentMember = null;
            }
            CalcTotalCount();
        }

        /// <summary>
        /// 统计
        /// </summary>
        private void CalcTotalCount()
        {
            // Flagged rows count too. For rows of 100 and a flagged 50, the total is 150 and the
            // count is 2.
            TotalAmount = MemberList.Sum(c => c.payamt);
            MemberTotalCount = MemberList.Count;
        }

        /// <summary>
        /// 下载会员录入的Excel文件
        /// </summary>
        /// <param name="obj"></param>
        private void downExcelFileCommand(object obj)
        {
            string sFilePath = ExcelService.OpenExportFileDialog("充值导入模板");
            // The template is read from the ImportModel folder under the application's base
            // directory.
            string sOriFilePath = AppDomain.CurrentDomain.BaseDirectory + "ImportModel\\充值导入模板.xls";
            // A cancelled save dialog gives a blank path and nothing is copied. Otherwise an
            // existing file at the chosen path is overwritten.
            if (!string.IsNullOrWhiteSpace(sFilePath))
            {
                File.Copy(sOriFilePath, sFilePath, true);
            }
        }
    }
}

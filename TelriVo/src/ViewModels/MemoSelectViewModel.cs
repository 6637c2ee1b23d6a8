/*
 * Edits the cooking instructions for one sale detail line. MemoList holds the options: the
 * product's own list, or the common list when the product has none. SelectMemoList holds deep
 * clones of the chosen entries, matched by code. Each SelectModel or UnSelectModel call updates
 * IsSelected on the MemoList item and recomputes TotalAddPrice. On OK, the choices are written
 * back into the detail as a "name(price),name" string, and the detail's rrprice and memoaddprice
 * are adjusted.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriVo.ViewModels
{
    public class MemoSelectViewModel : BaseViewModel
    {
        private ObservableCollection<t_bi_memodata_Model> m_MemoList;
        /// <summary>
        /// 做法列表
        /// </summary>
        public ObservableCollection<t_bi_memodata_Model> MemoList
        {
            get { return m_MemoList; }
            set { m_MemoList = value; RaisePropertyChanged("MemoList"); }
        }


        private ObservableCollection<t_bi_memodata_Model> m_SelectMemoList;
        /// <summary>
        /// 已选做法列表
        /// </summary>
        public ObservableCollection<t_bi_memodata_Model> SelectMemoList
        {
            get { return m_SelectMemoList; }
            set { m_SelectMemoList = value; RaisePropertyChanged("SelectMemoList"); }
        }

        private decimal m_TotalAddPrice;
        /// <summary>
        /// 附加费用合计
        /// </summary>
        public decimal TotalAddPrice
        {
            get { return m_TotalAddPrice; }
            set { m_TotalAddPrice = value; RaisePropertyChanged("TotalAddPrice"); }
        }



        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand KeyLeftCommand { get; set; }
        public DelegateCommand KeyRightCommand { get; set; }
        public DelegateCommand SelectCommand { get; set; }
        public DelegateCommand UnSelectCommand { get; set; }

        /// <summary>
        /// Item highlighted by the left and right keys. It stays null until the first key press.
        /// </summary>
        private t_bi_memodata_Model CurrentSelectMemo;


        /// <summary>
        /// The sale line being edited; OKcommand writes its memodata, rrprice and memoaddprice.
        /// </summary>
        t_sale_detail_Model DetailModel;

        public MemoSelectViewModel(Action close, Action okclose, t_sale_detail_Model model)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            KeyLeftCommand = new DelegateCommand(KeyLeftcommand);
            KeyRightCommand = new DelegateCommand(KeyRightcommand);
            SelectCommand = new DelegateCommand(Selectcommand);
            UnSelectCommand = new DelegateCommand(UnSelectcommand);
            _closeAction = close;
            _OkcloseAction = okclose;
            DetailModel = model;
            //加载做法列表
            MemoList = productBusiness.GetProductMemoList(DetailModel.productid).ToObservableCollection();

            if (MemoList == null || MemoList.Count <= 0)
            {
               //如果商品没有做法，加载公共做法
               MemoList = productBusiness.GetMemoList().ToObservableCollection();
            }

            // Created before showSelectedMemo, which adds to it.
            SelectMemoList = new ObservableCollection<t_bi_memodata_Model>();

            //已有做法，则显示
            if (!string.IsNullOrWhiteSpace(model.memodata))
            {
                showSelectedMemo(model.memodata); 
            }
        }

        /// <summary>
        /// 显示已选择做法
        /// </summary>
        /// <param name="memoData"></param>
        private void showSelectedMemo(string memoData)
        {
            // Parses the format that OKcommand writes. For example, "Spicy(2),NoIce" splits into
            // "Spicy(2)" and "NoIce", and the text from '(' on is cut, giving "Spicy" and "NoIce".
            // Names with no match in the current MemoList, compared after trimming, are dropped.
            string[] tmpData = memoData.Split(',');
            foreach (string tmp in tmpData)
            {

                string memoname = tmp;
                int len = tmp.IndexOf('(');
                if (len > 0)
                {
                    memoname = memoname.Substring(0, len);
                }
                t_bi_memodata_Model memodmodel = MemoList.FirstOrDefault(c => { return c.name.Trim() == memoname; });

                if (memodmodel != null)
                {
                    this.SelectModel(memodmodel);
                }
            }

        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        private void OKcommand(object obj)
        {
            // The notice does not return, so OK with nothing chosen still saves an empty memo
            // string and a zero add price.
            if (SelectMemoList.Count <= 0)
            {
                CMessageBox.Show("未选择口味做法");
            }
            CalcTotalAddPrice();
            string memoData = "";
            foreach (t_bi_memodata_Model model in SelectMemoList)
            {
                memoData += model.name.Trim();
                // Prices of zero or less are left out of the text, which is why showSelectedMemo
                // strips only an optional "(...)" part.
                if (model.price > 0)
                    memoData += "(" + model.price + ")";
                memoData += ",";
            }
            // Drops the trailing comma.
            if (memoData.Length > 0) memoData = memoData.Substring(0, memoData.Length - 1);
            //实付价格也应加上做法价格
            DetailModel.rrprice = DetailModel.rrprice - DetailModel.memoaddprice + this.TotalAddPrice;
            DetailModel.memodata = memoData;
            //单个商品附加费用
            DetailModel.memoaddprice = this.TotalAddPrice;
            BaseOkClose();
        }

        private void KeyLeftcommand(object obj)
        {
            if (MemoList == null || MemoList.Count == 0) return;
            // With no highlight yet, the first item becomes current and is only marked, not moved.
            if (CurrentSelectMemo == null)
            {
                CurrentSelectMemo = MemoList[0]; 
            }
            int index = MemoList.IndexOf(CurrentSelectMemo);
            // At the first item the highlight stays put. Moving clears IsSelected on the item
            // left, the same flag that Selectcommand reads.
            if (index > 0)
            {
                if (CurrentSelectMemo.IsSelected)
                {
                    CurrentSelectMemo.IsSelected = false;
                }
                CurrentSelectMemo = MemoList[index - 1];
            }
            CurrentSelectMemo.IsSelected = true;
        }

        private void KeyRightcommand(object obj)
        {
            if (MemoList == null || MemoList.Count == 0) return;
            if (CurrentSelectMemo == null)
            {
                CurrentSelectMemo = MemoList[0];
            }
            int index = MemoList.IndexOf(CurrentSelectMemo);
            // Same as KeyLeftcommand but moves forward and stops at the last item.
            if (index < MemoList.Count() - 1)
            {
                if (CurrentSelectMemo.IsSelected)
                {
                    CurrentSelectMemo.IsSelected = false;
                }
                CurrentSelectMemo = MemoList[index + 1];
            }
            CurrentSelectMemo.IsSelected = true;
        }

        private void Selectcommand(object obj)
        {
            if (obj != null)
            {
                t_bi_memodata_Model model = (t_bi_memodata_Model)obj;
                // Clicking toggles the item: a marked item is removed and an unmarked one is
                // added.
                if (model.IsSelected)
                {
                    UnSelectModel(model);
                }
                else
                {
                    SelectModel(model);
                }
            }
        }

        private void UnSelectcommand(object obj)
        {
            if (obj != null)
            {
                t_bi_memodata_Model model = (t_bi_memodata_Model)obj;
                // The argument can be a clone from SelectMemoList, so the matching MemoList item
                // is looked up by code to clear its mark too.
                t_bi_memodata_Model tmp = MemoList.FirstOrDefault(c => { return c.code == model.code; });
                if (model != null)
                {
                    UnSelectModel(model);
                    model.IsSelected = false;
                    if (tmp != null) tmp.IsSelected = false;
                }
            }
        }

        private void SelectModel(t_bi_memodata_Model model)
        {
            // Code is the identity used here, so an entry is never added twice.
            t_bi_memodata_Model selectmodel = SelectMemoList.FirstOrDefault(c => { return c.code == model.code; });

            if (selectmodel == null)
            {
                // Stores a clone with IsSelected off, so marks on the list item do not carry into
                // the selected list.
                t_bi_memodata_Model iistest = model.DeepClone();
                iistest.IsSelected = false;
                SelectMemoList.Add(iistest);
            }
            model.IsSelected = true;
            CalcTotalAddPrice();
        }

        private void UnSelectModel(t_bi_memodata_Model model)
        {

            t_bi_memodata_Model selectmodel = SelectMemoList.FirstOrDefault(c => { return c.code == model.code; });
            if (selectmodel != null)
            {
                SelectMemoList.Remove(selectmodel);
            }
            model.IsSelected = false;
            CalcTotalAddPrice();
        }

        private void CalcTotalAddPrice()
        {
            decimal total = 0;
            foreach (t_bi_memodata_Model memo in SelectMemoList)
            {
                // Sums only positive prices, matching the prices OKcommand writes into the memo
                // text.
                if (memo.price > 0)
                    total += memo.price;
            }
            TotalAddPrice = total;
        }

    }
}

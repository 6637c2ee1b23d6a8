/*
 * Bag picker dialog. When it loads, each non-blank small, medium and large bag code in
 * Program.systemParam is turned into a sale detail by BagToSaleDetail and shown as a tile, in S,
 * M, L order. Clicking a tile marks it selected, may command the bag dispenser, and closes the
 * dialog with DialogResult true, leaving the choice in CurrentBag. CloseCommand closes without
 * setting DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Models.Commands;
using NordeTro.ViewModels;
using Models.DBModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using SeviceLayer.InterfaceService;
using SeviceLayer;

namespace NordeTro.UI
{
    public partial class SelectBag : BaseWindow
    {
        public DelegateCommand CloseCommand { get; set; }

        List<t_sale_detail_Model> bagList;
        /// <summary>
        /// Public so the opener can read the chosen bag after the dialog returns; it is the same
        /// instance the tile displayed.
        /// </summary>
        public t_sale_detail_Model CurrentBag;
        public SelectBag()
        {
            InitializeComponent();

            CloseCommand = new DelegateCommand(closeCommand);

            this.DataContext = this;
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {

            IDetailBusiness detailBusiness = new DetailBusiness();
            bagList = new List<t_sale_detail_Model>();
            // Codes are trimmed before lookup. A blank code or a null result leaves that size out,
            // so the dialog shows zero to three tiles.
            if (!System.String.IsNullOrWhiteSpace(Program.systemParam.Smallbag))
            {
                t_sale_detail_Model s = detailBusiness.BagToSaleDetail(Program.systemParam.Smallbag.Trim(), "S");
                if (s != null)
                {
                    bagList.Add(s);

                }
            }
            if (!System.String.IsNullOrWhiteSpace(Program.systemParam.Mediumbag))
            {
                t_sale_detail_Model m = detailBusiness.BagToSaleDetail(Program.systemParam.Mediumbag.Trim(), "M");
                if (m != null)
                {
                    bagList.Add(m);
                }
            }
            if (!System.String.IsNullOrWhiteSpace(Program.systemParam.Largebag))
            {
                t_sale_detail_Model lmodel = detailBusiness.BagToSaleDetail(Program.systemParam.Largebag.Trim(), "L");
                if (lmodel != null)
                {
                    bagList.Add(lmodel);
                }
            }

            foreach (t_sale_detail_Model item in bagList)
            {
                UserControl usercontrol = new UserControl();
                usercontrol.Content = item;
                usercontrol.ContentTemplate = (DataTemplate)FindResource("bagTemplate");
                usercontrol.MouseLeftButtonUp += Bag_MouseLeftButtonUp;
                OrderPanel.Children.Add(usercontrol);
            }
        }

        private void Bag_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CurrentBag != null)
            {
                CurrentBag.IsSelected = false;
            }
            // The tile's Content is the sale detail from bagList, so the selection flags are set
            // on those shared instances.
            CurrentBag = ((t_sale_detail_Model)((UserControl)sender).Content);
            if (CurrentBag != null)
            {

                    // The dispenser gets a command only when its port is set to something other
                    // than "NONE". Small, medium and large bags send 1, 2 and 3.
                    if (CommBusiness.GetOutPackComPort() != "NONE" )
                    {
                        //小包装
                        if (CurrentBag.bagtype == "S")
                        {
                            OutPutPackageService.SendOutPackCMD(1);
                        }
                        //中包装
                        if (CurrentBag.bagtype == "M")
                        {
                                OutPutPackageService.SendOutPackCMD(2);
                        }
                        //大包装
                        if (CurrentBag.bagtype == "L")
                        {
                                OutPutPackageService.SendOutPackCMD(3);
                        }
                    }

                CurrentBag.IsSelected = true;
                OKClose();
            }
        }

        private void closeCommand(object obj)
        {
            // Leaves DialogResult unset, so ShowDialog returns false to the opener.
            Close();
        }


        private void OKClose()
        {
            // DialogResult can only be set on a window opened with ShowDialog, and WPF throws
            // otherwise. Setting it already closes the window.
            this.DialogResult = true;
            Close();
        }
    }
}

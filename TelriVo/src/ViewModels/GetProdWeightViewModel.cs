/*
 * View model for a weighing dialog. It takes a product, a shared WeightData object and the bill
 * amount so far, then sets the unit price. It starts a background worker that polls the scale in a
 * loop: each reading is compared with the previous one to judge stability, the line subtotal and
 * bill total are recomputed, and the results are pushed to bindings. The tare, zero, cancel and
 * confirm commands act on the scale or set the bPressOk and bPressClose flags, which end the loop,
 * and then call the caller's close callbacks. The static weight fields are shared by all
 * instances, so the constructor resets them.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DeviceModels;
using SeviceLayer;

namespace TelriVo.ViewModels
{
	internal class GetProdWeightViewModel:BaseViewModel
	{
		/// <summary>
		/// Comes from the caller and is updated in place by the worker loops and the confirm
		/// command, so the caller sees the final weight, price and total.
		/// </summary>
		private WeightData m_CurrWeightData = new WeightData();
		private t_bi_product_Model m_CurrWeightProduct = new t_bi_product_Model();
		private string m_CurrWeightProductName = "";

		/// <summary>
		/// Set only by the commands and read by the worker loops as their stop signals.
		/// </summary>
		private bool bPressOk = false;
		private bool bPressClose = false;

		//电子称上屏重量
		private static decimal GetProdStartLastWeight;
		//静止后重量
		private static decimal GetProdStartWeightVal;
		//原有单价
		private static decimal GetProdSellPrice;
		/// <summary>
		/// True when the latest reading equals the one before it, which is the only stability test
		/// used here.
		/// </summary>
		private bool bHasGetStable;
		/// <summary>
		/// Taken by the ModeTwo loop on each pass and by the confirm command in mode "1", so a
		/// confirm never overlaps a polling pass.
		/// </summary>
		private readonly object m_WeightLock = new object();

		public BackgroundWorker bwAsyn = new BackgroundWorker();
		/// <summary>
		/// Used instead of bwAsyn when GetComWeightMode is "1"; only one of the two workers is
		/// started per instance.
		/// </summary>
		public BackgroundWorker ModeTwobwAsyn = new BackgroundWorker();
		public DelegateCommand CloseCommand { get; set; }
		public DelegateCommand OkcloseCommand { get; set; }
		public DelegateCommand DecTareCommand { get; set; }
		public DelegateCommand ZeroCommand { get; set; }

		public WeightData CurrWeightData
		{
			get
			{
				return m_CurrWeightData;
			}
			set
			{
				m_CurrWeightData = value;
				// bindTotalAmt is notified too because the displayed total depends on the weight
				// data.
				RaisePropertyChanged("CurrWeightData");
				RaisePropertyChanged("bindTotalAmt");
			}
		}

		public t_bi_product_Model CurrWeightProduct
		{
			get
			{
				return m_CurrWeightProduct;
			}
			set
			{
				m_CurrWeightProduct = value;
				RaisePropertyChanged("CurrWeightProduct");
			}
		}

		public string CurrWeightProductName
		{
			get
			{
				return m_CurrWeightProductName;
			}
			set
			{
				m_CurrWeightProductName = value;
				RaisePropertyChanged("CurrWeightProductName");
			}
		}

		/// <summary>
		/// Bill amount before this item; each poll adds the current subtotal to it to give
		/// bindTotalAmt.
		/// </summary>
		private decimal totalAmt;
		private decimal m_bindTotalAmt;
		public decimal bindTotalAmt
		{
			get { return m_bindTotalAmt; }
			set
			{
				m_bindTotalAmt = value;
				RaisePropertyChanged("bindTotalAmt");
			}
		}

		public GetProdWeightViewModel(t_bi_product_Model SelProduct,WeightData TmpWeightData,Action closeAction,Action OkcloseAction,decimal billamt,t_sale_detail_Model TmpSelDetailMode)
		{
            CloseCommand = new DelegateCommand(ActCloseCommand);
			OkcloseCommand = new DelegateCommand(ActOkcloseCommand);
			DecTareCommand = new DelegateCommand(ActDecTareCommand);
			ZeroCommand = new DelegateCommand(ActZeroCommand);

			// A sentinel that a first reading will not match unless it is exactly 10000, so
			// stability needs at least two equal readings.
			GetProdStartLastWeight = 10000;
			GetProdStartWeightVal = 0;
			
			totalAmt = billamt;

			CurrWeightData = TmpWeightData;
			CurrWeightProduct = SelProduct;
			//重量获取时改变单价
			if (TmpSelDetailMode != null)
			{
				// A price from an existing sale detail takes precedence over the product's list
				// price.
				CurrWeightData.ProductsPrice = TmpSelDetailMode.rrprice;
			}
			else
			{
				CurrWeightData.ProductsPrice = SelProduct.sellprice;
			}
			// Kept in a static so the worker loops and the confirm command all price with the same
			// value.
			GetProdSellPrice = CurrWeightData.ProductsPrice;
			CurrWeightProductName = SelProduct.name;
			// Clears any total left in the passed-in WeightData before the first poll.
			CurrWeightData.ProductsTotal = 0;

			//扫枪重量模块
			if(CommBusiness.sysElecParam.GetComWeightMode == "1")
			{
				// Mode "1" initialises only the DLL path, while the other branch also initialises
				// the COM-port path.
				electronicBusiness.DllWeightInit();
				ModeTwobwAsyn.DoWork += ModeTwoBWAsyn_DoWork;
				ModeTwobwAsyn.RunWorkerCompleted += ModeTwoBWAsyn_RunWorkerCompleted;
				ModeTwobwAsyn.WorkerSupportsCancellation = true;
				WeightResult pgbRunParam = new WeightResult{SendElecPara = SelProduct,WeightRet = CurrWeightData};
				
				// IsBusy is checked so a worker that is already running is not started a second
				// time.
				if (!ModeTwobwAsyn.IsBusy)
				{
					ModeTwobwAsyn.RunWorkerAsync(pgbRunParam);
				}
			}
			else
			{
				electronicBusiness.ComWeightInit();
				electronicBusiness.DllWeightInit();
				bwAsyn.DoWork += BWAsyn_DoWork;
				bwAsyn.RunWorkerCompleted += BWAsyn_RunWorkerCompleted;
				bwAsyn.WorkerSupportsCancellation = true;
				WeightResult pgbRunParam = new WeightResult{SendElecPara = SelProduct,WeightRet = CurrWeightData};
				if (!bwAsyn.IsBusy)
				{
					bwAsyn.RunWorkerAsync(pgbRunParam);
				}
			}
			
			_closeAction = closeAction;
			_OkcloseAction = OkcloseAction;
		}

		void ActDecTareCommand(object obj)
		{
			electronicBusiness.ElecDecTare();
		}

		void ActZeroCommand(object obj)
		{
			electronicBusiness.ElecZero();
		}

		void ModeTwoBWAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			
		}
		
		/// <summary>
		/// Polls until the close flag is set or until a stable, positive reading is seen after OK.
		/// </summary>
		void ModeTwoBWAsyn_DoWork(object sender, DoWorkEventArgs e)
		{
			while (true)
			{
				WeightResult TheResult = (WeightResult )e.Argument;
				var TmpProduct = TheResult.SendElecPara;

				lock (m_WeightLock)
				{
				if (bPressClose)
				{
					break;
				}
				bHasGetStable = false;
				GetProdStartWeightVal = 0;
				
				if(Program.sysElecParam.ElecInitDLL == "1")
				{
					GetProdStartWeightVal = electronicBusiness.ElecGetWeightDll().ProductsWeight;
				}
				else
				{
					GetProdStartWeightVal = CommBusiness.GlobalCurrWeight;
				}
				
				// Example: readings of 1.25 and then 1.25 make the second pass stable, while 1.25
				// followed by 1.30 stores 1.30 and waits for the next pass.
				if(GetProdStartWeightVal == GetProdStartLastWeight)
				{
					bHasGetStable = true;
				}
				else
				{
					GetProdStartLastWeight = GetProdStartWeightVal;
				}
							
				// After the comparison the last weight always equals the current reading, so
				// ProductsStableWeight mirrors the latest value.
				CurrWeightData.ProductsWeight = GetProdStartWeightVal;
				CurrWeightData.ProductsStableWeight = GetProdStartLastWeight;

				//关于金额处理是否四舍六入
				if(CommBusiness.systemParam.AmountHandleType == "1")
				{
					//计算称重以后的金额-小计 四舍六入
					t_sale_detail_Model newdetailmode = new t_sale_detail_Model();
					// In rounding type "1" the subtotal comes from detailBusiness.DetailCalc;
					// otherwise it is price times weight rounded to 2 places, e.g. 12.80 × 1.25 =
					// 16.00.
					newdetailmode.qty = GetProdStartWeightVal;
					newdetailmode.rrprice = GetProdSellPrice;
					
					newdetailmode = detailBusiness.DetailCalc(newdetailmode);
					CurrWeightData.ProductsTotal = newdetailmode.rramt;
				}
				else
				{
					//计算称重以后的金额-小计
					CurrWeightData.ProductsTotal = Math.Round((GetProdSellPrice * GetProdStartLastWeight),2);
				}

				//应收金额
				bindTotalAmt = totalAmt + CurrWeightData.ProductsTotal;
				
				// The cancel-button path also sets bPressOk, but bPressClose alone is enough to
				// leave the loop.
				if ((bPressOk && bHasGetStable && GetProdStartWeightVal > 0) || bPressClose)
				{
					ModeTwobwAsyn.CancelAsync();
					break;
				}
				}

				// The poll interval depends on the configured scale name: 500 ms for one named
				// model and 300 ms for others on the DLL path, against 100 ms when reading the
				// global weight.
				if(Program.sysElecParam.ElecInitDLL == "1")
				{
					if(Program.sysElecParam.ElecName.Contains("托利多"))
					{
						Thread.Sleep(500);
					}
					else if(Program.sysElecParam.ElecName.Contains("耀华-串口"))
					{
						Thread.Sleep(300);
					}
					else if(Program.sysElecParam.ElecName.Contains("耀华-网口"))
					{
						Thread.Sleep(300);
					}
					else
					{
						Thread.Sleep(300);
					}
					
				}
				else
				{
					Thread.Sleep(100);
				}
			}
		}
		
		private void BWAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{

		}

		/// <summary>
		/// Does the same as the ModeTwo loop but without m_WeightLock, reads the weight through
		/// getGlobalCurrWeight on the non-DLL path, and waits 200 ms between passes.
		/// </summary>
		private void BWAsyn_DoWork(object sender, DoWorkEventArgs e)
		{
			while (true)
			{
				WeightResult TheResult = (WeightResult )e.Argument;
				var TmpProduct = TheResult.SendElecPara;

				if (bPressClose)
				{
					break;
				}
				bHasGetStable = false;
				GetProdStartWeightVal = 0;
				
				if(Program.sysElecParam.ElecInitDLL == "1")
				{
					GetProdStartWeightVal = electronicBusiness.ElecGetWeightDll().ProductsWeight;
				}
				else
				{
					GetProdStartWeightVal = electronicBusiness.getGlobalCurrWeight();
				}
				
				if(GetProdStartWeightVal == GetProdStartLastWeight)
				{
					bHasGetStable = true;
				}
				else
				{
					GetProdStartLastWeight = GetProdStartWeightVal;
				}
							
				CurrWeightData.ProductsWeight = GetProdStartWeightVal;
				CurrWeightData.ProductsStableWeight = GetProdStartLastWeight;

				//关于金额处理是否四舍六入
				if(CommBusiness.systemParam.AmountHandleType == "1")
				{
					//计算称重以后的金额-小计 四舍六入
					t_sale_detail_Model newdetailmode = new t_sale_detail_Model();
					newdetailmode.qty = GetProdStartWeightVal;
					newdetailmode.rrprice = GetProdSellPrice;
					
					newdetailmode = detailBusiness.DetailCalc(newdetailmode);
					CurrWeightData.ProductsTotal = newdetailmode.rramt;
				}
				else
				{
					//计算称重以后的金额-小计
					CurrWeightData.ProductsTotal = Math.Round((GetProdSellPrice * GetProdStartLastWeight),2);
				}

				//应收金额
				bindTotalAmt = totalAmt + CurrWeightData.ProductsTotal;

				if ((bPressOk && bHasGetStable && GetProdStartWeightVal > 0) || bPressClose)
				{
					bwAsyn.CancelAsync();
					break;
				}

				if(Program.sysElecParam.ElecInitDLL == "1")
				{
					if(Program.sysElecParam.ElecName.Contains("托利多"))
					{
						Thread.Sleep(500);
					}
					else if(Program.sysElecParam.ElecName.Contains("耀华-串口"))
					{
						Thread.Sleep(300);
					}
					else if(Program.sysElecParam.ElecName.Contains("耀华-网口"))
					{
						Thread.Sleep(300);
					}
					else
					{
						Thread.Sleep(300);
					}
					
				}
				else
				{
					Thread.Sleep(200);
				}
			}
		}

		/// <summary>
		/// Setting both flags makes the running loop exit at its next check before the dialog
		/// closes.
		/// </summary>
		void ActCloseCommand(object obj)
		{
			bPressOk = true;
			bPressClose = true;
			_closeAction();
		}
		
		/// <summary>
		/// Confirm closes the dialog only when a positive stable weight is available; otherwise it
		/// does nothing and the dialog stays open.
		/// </summary>
		void ActOkcloseCommand(object obj)
		{
			//判断是扫枪重量之后展示还是主界面重量展示
			if(CommBusiness.sysElecParam.GetComWeightMode == "1")
			{
				if(Program.sysElecParam.ElecInitDLL == "1")
				{
					lock (m_WeightLock)
					{
					bHasGetStable = false;
					GetProdStartWeightVal = 0;
					
					// Takes two readings 300 to 500 ms apart while holding the lock, so the
					// ModeTwo loop is paused meanwhile; a match on either reading marks the weight
					// stable.
					for (int i = 0; i < 2; i++)
					{
						GetProdStartWeightVal = electronicBusiness.ElecGetWeightDll().ProductsWeight;
					
						if(GetProdStartWeightVal == GetProdStartLastWeight)
						{
							bHasGetStable = true;
						}
						else
						{
							GetProdStartLastWeight = GetProdStartWeightVal;
						}
						
						if(Program.sysElecParam.ElecName.Contains("托利多"))
						{
							Thread.Sleep(500);
						}
						else if(Program.sysElecParam.ElecName.Contains("耀华-串口"))
						{
							Thread.Sleep(300);
						}
						else if(Program.sysElecParam.ElecName.Contains("耀华-网口"))
						{
							Thread.Sleep(300);
						}
						else
						{
							Thread.Sleep(300);
						}
					}
					
					if(bHasGetStable && GetProdStartLastWeight > 0)
					{
						bPressOk = true;
							
						CurrWeightData.ProductsStableWeight = GetProdStartLastWeight;	
						CurrWeightData.ProductsPrice = GetProdSellPrice;
						// The total is recomputed here with plain 2-place rounding, whatever
						// AmountHandleType says.
						CurrWeightData.ProductsTotal = Math.Round((GetProdSellPrice * GetProdStartLastWeight),2);
						bPressClose = true;
						_OkcloseAction();
					}
					}
				}
				else
				{
					// Waits up to 10 × 60 ms = 600 ms for the global weight to report success, and
					// logs which attempt saw it.
					for (int i = 0; i < 10; i++)
					{
						if (CommBusiness.GlobalWeightSuccess)
						{
							Log4NetService.NotesToFile("第" + (i + 1) + "次获取到上屏重量：" + CommBusiness.GlobalCurrStableWeight);
							break;
						}
						Thread.Sleep(60);
					}

					lock (m_WeightLock)
					{
					if (CommBusiness.GlobalWeightSuccess && CommBusiness.GlobalCurrStableWeight > 0)
					{
						bPressOk = true;
							
						CurrWeightData.ProductsStableWeight = CommBusiness.GlobalCurrStableWeight;	
						CurrWeightData.ProductsPrice = GetProdSellPrice;
						CurrWeightData.ProductsTotal = Math.Round((GetProdSellPrice * CommBusiness.GlobalCurrStableWeight),2);
						bPressClose = true;
						_OkcloseAction();
					}
					}
				}
			}
			else
			{
				//必须获取基本稳定的重量
				if (bHasGetStable && GetProdStartWeightVal > 0)
				{
					// This mode relies on stability already judged by the bwAsyn loop, so confirm
					// needs at least two equal positive readings before it.
					bPressOk = true;
					bPressClose = true;
					_OkcloseAction();
				}	
			}
		}
	}
}

/*
 * Holds one line of a sales bill as a bindable object; every setter stores its field and then
 * raises a change notification with the property's name. t_pf_sell_master_Model keeps these lines
 * in its DetailList. Unlike the order line, this class has no computed members: quantities,
 * prices, batch data and dates are all stored exactly as given. IsSelected is virtual so a derived
 * class can override it.
 */
using System;
namespace Models.DBModels
{
	/// <summary>
	/// t_pf_sell_detail:销售商品表
	/// </summary>
	[System.Serializable]
	public class t_pf_sell_detail_Model : NotificationObject
	{
		#region Model

		/// <summary>
		/// Strings start as null, numbers at 0, and IsSelected at false.
		/// </summary>
		private long m_id;
		private int m_spid;
		private int m_sid;
		private string m_mbillid;
		private string m_productid;
		private decimal m_qty;
		private decimal m_presentqty;
		/// <summary>
		/// orderedqty and returnedqty are only stored; no surplus value is derived from them here
		/// as it is on the order line.
		/// </summary>
		private decimal m_orderedqty;
		private decimal m_returnedqty;
		private decimal m_price;
		private decimal m_amt;
		private decimal m_costprice;
		private decimal m_sellprice;
		/// <summary>
		/// rate, price and amt are stored independently; callers keep amt consistent with price,
		/// qty and rate.
		/// </summary>
		private decimal m_rate;
		private int m_isort;
		/// <summary>
		/// batchno, birthdate and validdate are set independently; nothing ties the dates to the
		/// batch number.
		/// </summary>
		private string m_batchno;
		/// <summary>
		/// birthdate and validdate are nullable and start as null, so a line without batch data
		/// carries no date rather than DateTime.MinValue.
		/// </summary>
		private DateTime? m_birthdate = new DateTime?();
		private DateTime? m_validdate = new DateTime?();
		/// <summary>
		/// saleductamt is a stored amount and is not derived from amt or rate here.
		/// </summary>
		private decimal m_saleductamt;
		private string m_colorid;
		private string m_colorname;
		private string m_sizeid;
		private string m_sizename;
		private string m_remark;
		private string m_productcode;
		private string m_productname;
		private string m_productunit;
		private string m_productsize;
		private string m_producttypeid;
		/// <summary>
		/// Because the class is marked Serializable and no field is excluded, m_IsSelected is
		/// serialized along with the data fields.
		/// </summary>
		private bool m_IsSelected;
		public long id
		{
			set{ m_id=value; RaisePropertyChanged("id"); }
			get{return m_id;}
		}
		public int spid
		{
			set{ m_spid=value; RaisePropertyChanged("spid"); }
			get{return m_spid;}
		}
		/// <summary>
		/// 门店ID
		/// </summary>
		public int sid
		{
			set{ m_sid=value; RaisePropertyChanged("sid"); }
			get{return m_sid;}
		}
		/// <summary>
		/// 订单单据号
		/// </summary>
		public string mbillid
		{
			set{ m_mbillid=value; RaisePropertyChanged("mbillid"); }
			get{return m_mbillid;}
		}
		/// <summary>
		/// 商品ID
		/// </summary>
		public string productid
		{
			set{ m_productid=value; RaisePropertyChanged("productid"); }
			get{return m_productid;}
		}
		/// <summary>
		/// 商品数量
		/// </summary>
		public decimal qty
		{
			set{ m_qty=value; RaisePropertyChanged("qty"); }
			get{return m_qty;}
		}
		/// <summary>
		/// 赠送数量
		/// </summary>
		public decimal presentqty
		{
			set{ m_presentqty=value; RaisePropertyChanged("presentqty"); }
			get{return m_presentqty;}
		}
		/// <summary>
		/// 预定数量
		/// </summary>
		public decimal orderedqty
		{
			set{ m_orderedqty=value; RaisePropertyChanged("orderedqty"); }
			get{return m_orderedqty;}
		}
		/// <summary>
		/// 退货数量
		/// </summary>
		public decimal returnedqty
		{
			set{ m_returnedqty=value; RaisePropertyChanged("returnedqty"); }
			get{return m_returnedqty;}
		}
		/// <summary>
		/// 价格
		/// </summary>
		public decimal price
		{
			set{ m_price=value; RaisePropertyChanged("price"); }
			get{return m_price;}
		}
		/// <summary>
		/// 金额
		/// </summary>
		public decimal amt
		{
			set{ m_amt=value; RaisePropertyChanged("amt"); }
			get{return m_amt;}
		}
		/// <summary>
		/// 成本价
		/// </summary>
		public decimal costprice
		{
			set{ m_costprice=value; RaisePropertyChanged("costprice"); }
			get{return m_costprice;}
		}
		/// <summary>
		/// 零售价
		/// </summary>
		public decimal sellprice
		{
			// price is the line price, while sellprice and costprice sit beside it as separate
			// values; none of the three is computed from another here.
			set{ m_sellprice=value; RaisePropertyChanged("sellprice"); }
			get{return m_sellprice;}
		}
		/// <summary>
		/// 折扣
		/// </summary>
		public decimal rate
		{
			set{ m_rate=value; RaisePropertyChanged("rate"); }
			get{return m_rate;}
		}
		/// <summary>
		/// 序
		/// </summary>
		public int isort
		{
			set{ m_isort=value; RaisePropertyChanged("isort"); }
			get{return m_isort;}
		}
		/// <summary>
		/// 批次号
		/// </summary>
		public string batchno
		{
			set{ m_batchno=value; RaisePropertyChanged("batchno"); }
			get{return m_batchno;}
		}

		/// <summary>
		/// 生产日
		/// </summary>
		public DateTime? birthdate
		{
			// Assigning null clears the date and still raises birthdate.
			set{ m_birthdate=value; RaisePropertyChanged("birthdate"); }
			get{return m_birthdate;}
		}
		/// <summary>
		/// 有效期自
		/// </summary>
		public DateTime? validdate
		{
			set{ m_validdate=value; RaisePropertyChanged("validdate"); }
			get{return m_validdate;}
		}
		/// <summary>
		/// 销售提成
		/// </summary>
		public decimal saleductamt
		{
			set{ m_saleductamt=value; RaisePropertyChanged("saleductamt"); }
			get{return m_saleductamt;}
		}
		/// <summary>
		/// 颜色ID
		/// </summary>
		public string colorid
		{
			// Colour and size are kept as id and name pairs that are set separately; nothing here
			// keeps each pair in step.
			set{ m_colorid=value; RaisePropertyChanged("colorid"); }
			get{return m_colorid;}
		}
		/// <summary>
		/// 颜色名称
		/// </summary>
		public string colorname
		{
			set{ m_colorname=value; RaisePropertyChanged("colorname"); }
			get{return m_colorname;}
		}
		/// <summary>
		/// 尺码ID
		/// </summary>
		public string sizeid
		{
			set{ m_sizeid=value; RaisePropertyChanged("sizeid"); }
			get{return m_sizeid;}
		}
		/// <summary>
		/// 尺码名称
		/// </summary>
		public string sizename
		{
			set{ m_sizename=value; RaisePropertyChanged("sizename"); }
			get{return m_sizename;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string remark
		{
			set{ m_remark=value; RaisePropertyChanged("remark"); }
			get{return m_remark;}
		}
		/// <summary>
		/// 商品编码
		/// </summary>
		public string productcode
		{
			set{ m_productcode=value; RaisePropertyChanged("productcode"); }
			get{return m_productcode;}
		}
		/// <summary>
		/// 商品名称
		/// </summary>
		public string productname
		{
			set{ m_productname=value; RaisePropertyChanged("productname"); }
			get{return m_productname;}
		}
		/// <summary>
		/// 单位名称
		/// </summary>
		public string productunit
		{
			set{ m_productunit=value; RaisePropertyChanged("productunit"); }
			get{return m_productunit;}
		}
		/// <summary>
		/// 规格
		/// </summary>
		public string productsize
		{
			set{ m_productsize=value; RaisePropertyChanged("productsize"); }
			get{return m_productsize;}
		}
		/// <summary>
		/// 所属类别ID
		/// </summary>
		public string producttypeid
		{
			set{ m_producttypeid=value; RaisePropertyChanged("producttypeid"); }
			get{return m_producttypeid;}
		}

		/// <summary>
		/// 是否被选择
		/// </summary>
		public virtual bool IsSelected
		{
			// Being virtual, a derived class may replace both accessors, so other code cannot
			// assume m_IsSelected is the value reported.
			get { return m_IsSelected; }
			set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
		}


		#endregion Model

	}
}

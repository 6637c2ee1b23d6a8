/*
 * Holds one row of t_mp_pt_free as a bindable object. Each property setter stores its backing
 * field and then calls RaisePropertyChanged from NotificationObject with the property's own name,
 * so views bound to the row see every assignment. No setter compares the old and new value, so
 * writing an equal value still raises the notification. The class has no logic of its own; callers
 * fill and read the properties directly.
 */
namespace Models.DBModels
{
	/// <summary>
	/// t_mp_pt_free 
	/// </summary>
	[System.Serializable]
	public class t_mp_pt_free_Model : NotificationObject
	{
		#region Model

		private int m_id;
		/// <summary>
		/// Unlike the three product strings below, fbillid has no initializer and starts as null.
		/// </summary>
		private string m_fbillid;
		/// <summary>
		/// The product id, code and name start as an empty string rather than null, so a new row
		/// can be read or joined into text before a caller fills it.
		/// </summary>
		private string m_productid = "";
		private string m_productcode = "";
		private string m_productname = "";
		private decimal m_inprice;
		private decimal m_sellprice;
		private decimal m_presentnum;
		private decimal m_addmoney;
		private int m_isort;
		private bool m_IsSelected;
		private decimal m_CalcQty;
		private decimal m_beginnum;

		/// <summary>
		/// id
		/// </summary>
		public int id
		{
			// Each notification name is a string literal; renaming a property without changing its
			// literal leaves bindings listening for the old name.
			set{ m_id=value; RaisePropertyChanged("id"); }
			get{return m_id;}
		}
	
		/// <summary>
		/// 促销方案编码
		/// </summary>
		public string fbillid
		{
			set{ m_fbillid=value; RaisePropertyChanged("fbillid"); }
			get{return m_fbillid;}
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
		/// 价格(进价)
		/// </summary>
		public decimal inprice
		{
			set{ m_inprice=value; RaisePropertyChanged("inprice"); }
			get{return m_inprice;}
		}
		/// <summary>
		/// 销售价
		/// </summary>
		public decimal sellprice
		{
			set{ m_sellprice=value; RaisePropertyChanged("sellprice"); }
			get{return m_sellprice;}
		}
		/// <summary>
		/// 无条件赠送数量
		/// </summary>
		public decimal presentnum
		{
			set{ m_presentnum=value; RaisePropertyChanged("presentnum"); }
			get{return m_presentnum;}
		}
		/// <summary>
		/// 加价
		/// </summary>
		public decimal addmoney
		{
			set{ m_addmoney=value; RaisePropertyChanged("addmoney"); }
			get{return m_addmoney;}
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
		/// 是否被选择
		/// </summary>
		public bool IsSelected
		{
			get { return m_IsSelected; }
			set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
		}
		/// <summary>
		/// 计算数量
		/// </summary>
		public decimal CalcQty
		{
			set{ m_CalcQty=value; RaisePropertyChanged("CalcQty"); }
			get{return m_CalcQty;}
		}

		/// <summary>
		///最小数量
		/// </summary>
		public decimal beginnum
		{
			set{ m_beginnum=value; RaisePropertyChanged("beginnum"); }
			get{return m_beginnum;}
		}
		#endregion Model

	}
}

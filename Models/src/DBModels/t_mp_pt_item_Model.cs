/*
 * Holds one row of t_mp_pt_item, the promotion detail table, as an object that raises a change
 * notification through NotificationObject each time a property is set. Every setter assigns its
 * field first and then raises with the property's name, so a handler that reads the property sees
 * the new value. The using System directive serves the two DateTime fields.
 */
using System;
namespace Models.DBModels
{
	/// <summary>
	/// t_mp_pt_item:促销子表
	/// </summary>
	[System.Serializable]
	public class t_mp_pt_item_Model : NotificationObject
	{
		#region Model

		/// <summary>
		/// id is a long here, while the free-gift row in t_mp_pt_free_Model uses an int id.
		/// </summary>
		private long m_id;
		private int m_spid;
		private int m_sid;
		/// <summary>
		/// None of the string fields has an initializer, so all start as null.
		/// </summary>
		private string m_productid;
		private string m_productcode;
		private string m_productname;
		private int m_isort;
		private string m_memo;
		/// <summary>
		/// status starts at 0, the unaudited state named in its property comment.
		/// </summary>
		private int m_status;
		/// <summary>
		/// default(DateTime) is DateTime.MinValue, so an unset createtime or updatetime holds that
		/// value rather than null, and callers must compare against it to detect a missing time.
		/// </summary>
		private DateTime m_createtime=default(DateTime);
		private DateTime m_updatetime=default(DateTime);
		private string m_operid;
		private string m_opername;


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
		/// 序
		/// </summary>
		public int isort
		{
			set{ m_isort=value; RaisePropertyChanged("isort"); }
			get{return m_isort;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string memo
		{
			set{ m_memo=value; RaisePropertyChanged("memo"); }
			get{return m_memo;}
		}
		/// <summary>
		/// 0未审核 1已审核
		/// </summary>
		public int status
		{
			set{ m_status=value; RaisePropertyChanged("status"); }
			get{return m_status;}
		}
		/// <summary>
		/// 创始时间
		/// </summary>
		public DateTime createtime
		{
			set{ m_createtime=value; RaisePropertyChanged("createtime"); }
			get{return m_createtime;}
		}
		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime updatetime
		{
			set{ m_updatetime=value; RaisePropertyChanged("updatetime"); }
			get{return m_updatetime;}
		}
		/// <summary>
		/// 操作人ID
		/// </summary>
		public string operid
		{
			set{ m_operid=value; RaisePropertyChanged("operid"); }
			get{return m_operid;}
		}
		/// <summary>
		/// 操作人姓名
		/// </summary>
		public string opername
		{
			set{ m_opername=value; RaisePropertyChanged("opername"); }
			get{return m_opername;}
		}
		#endregion Model

	}
}

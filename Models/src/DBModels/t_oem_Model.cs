/*
 * Holds one row of t_oem, the OEM maker table, as a bindable object whose setters store a field
 * and then raise a change notification with the property's name. The del flag keeps several states
 * in one int and defaults to 0, which its comment marks as active.
 */
using System;
namespace Models.DBModels
{
	/// <summary>
	/// t_oem:OEM厂家表
	/// </summary>
	[System.Serializable]
	public class t_oem_Model:NotificationObject
	{
		#region Model

		private int m_id;
		private string m_oem_name;
		private string m_prefix;
		private string m_content;
		/// <summary>
		/// Both timestamps start as DateTime.MinValue, not null, until a caller assigns them.
		/// </summary>
		private DateTime m_create_date=default(DateTime);
		private DateTime m_edit_date=default(DateTime);
		private int m_del;
		public int id
		{
			set{ m_id=value; RaisePropertyChanged("id"); }
			get{return m_id;}
		}
		/// <summary>
		/// OEM厂家名称
		/// </summary>
		public string oem_name
		{
			set{ m_oem_name=value; RaisePropertyChanged("oem_name"); }
			get{return m_oem_name;}
		}
		/// <summary>
		/// 厂家前缀
		/// </summary>
		public string prefix
		{
			set{ m_prefix=value; RaisePropertyChanged("prefix"); }
			get{return m_prefix;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string content
		{
			set{ m_content=value; RaisePropertyChanged("content"); }
			get{return m_content;}
		}
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime create_date
		{
			set{ m_create_date=value; RaisePropertyChanged("create_date"); }
			get{return m_create_date;}
		}
		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime edit_date
		{
			set{ m_edit_date=value; RaisePropertyChanged("edit_date"); }
			get{return m_edit_date;}
		}
		/// <summary>
		/// 删除标记（0表示活动 1表示删除 2-短期禁用 3-长期禁用）
		/// </summary>
		public int del
		{
			// del is a plain int; nothing here limits it to the four documented values.
			set{ m_del=value; RaisePropertyChanged("del"); }
			get{return m_del;}
		}
		#endregion Model

	}
}

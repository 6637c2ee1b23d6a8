namespace Models.DBModels
{
	/// <summary>
	/// t_mp_store:促销分店表
	/// </summary>
	[System.Serializable]
	public class t_mp_store_Model :NotificationObject
	{
		#region Model
		private int m_id;
		private int m_sid;
		private string m_sbillid;
		/// <summary>
		/// Neither setflag nor billflag is checked. billflag is a string even though its codes are
		/// numbers, so compare it as text, e.g. "5".
		/// </summary>
		private int m_setflag;
		private string m_billflag;

		public int id
		{
			set{ m_id=value; RaisePropertyChanged("id"); }
			get{return m_id;}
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
		/// 单据id
		/// </summary>
		public string sbillid
		{
			set{ m_sbillid=value; RaisePropertyChanged("sbillid"); }
			get{return m_sbillid;}
		}
		/// <summary>
		/// 是否启用 0不启用 1启动
		/// </summary>
		public int setflag
		{
			set{ m_setflag=value; RaisePropertyChanged("setflag"); }
			get{return m_setflag;}
		}
		/// <summary>
		/// 1.积分 2.零售价 3.会员价 4.批发价 5.赠送商品
		/// </summary>
		public string billflag
		{
			set{ m_billflag=value; RaisePropertyChanged("billflag"); }
			get{return m_billflag;}
		}
		#endregion Model

	}
}

using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_bi_type: a product category (three levels, typeid1-3 are the codes of its level-1/2/3 parents) with its member-point settings.
    /// </summary>
    [Serializable]
    public class t_bi_type_Model : NotificationObject
    {
        private long m_id = 0;
        public virtual long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }
        private int m_spid = 0;
        public virtual int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }
        private int m_level = 0;
        public virtual int level
        {
            get { return m_level; }
            set
            {
                m_level = value;
                RaisePropertyChanged("level");
            }
        }
        private string m_typeid = "";
        public virtual string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                RaisePropertyChanged("typeid");
            }
        }
        private string m_typeid1 = "";
        public virtual string typeid1
        {
            get { return m_typeid1; }
            set
            {
                m_typeid1 = value;
                RaisePropertyChanged("typeid1");
            }
        }
        private string m_typeid2 = "";
        public virtual string typeid2
        {
            get { return m_typeid2; }
            set
            {
                m_typeid2 = value;
                RaisePropertyChanged("typeid2");
            }
        }
        private string m_typeid3 = "";
        public virtual string typeid3
        {
            get { return m_typeid3; }
            set
            {
                m_typeid3 = value;
                RaisePropertyChanged("typeid3");
            }
        }
        private string m_code = "";
        public virtual string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                RaisePropertyChanged("code");
            }
        }
        private string m_name = "";
        public virtual string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");
            }
        }
        private int m_status = 0;
        public virtual int status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged("status");
            }
        }
        private int m_usepointflag = 0;
        public virtual int usepointflag
        {
            get { return m_usepointflag; }
            set
            {
                m_usepointflag = value;
                RaisePropertyChanged("usepointflag");
            }
        }
        private decimal m_usepoints = 0;
        public virtual decimal usepoints
        {
            get { return m_usepoints; }
            set
            {
                m_usepoints = value;
                RaisePropertyChanged("usepoints");
            }
        }
        private decimal m_usepointtomoney = 0;
        public virtual decimal usepointtomoney
        {
            get { return m_usepointtomoney; }
            set
            {
                m_usepointtomoney = value;
                RaisePropertyChanged("usepointtomoney");
            }
        }
        private int m_pointflag = 0;
        public virtual int pointflag
        {
            get { return m_pointflag; }
            set
            {
                m_pointflag = value;
                RaisePropertyChanged("pointflag");
            }
        }
        private int? m_pointtype;
        public virtual int? pointtype
        {
            get { return m_pointtype; }
            set
            {
                m_pointtype = value;
                RaisePropertyChanged("pointtype");
            }
        }
        private int? m_pointbase;
        public virtual int? pointbase
        {
            get { return m_pointbase; }
            set
            {
                m_pointbase = value;
                RaisePropertyChanged("pointbase");
            }
        }
        private decimal? m_point;
        public virtual decimal? point
        {
            get { return m_point; }
            set
            {
                m_point = value;
                RaisePropertyChanged("point");
            }
        }
        private int m_itypesortno = 0;
        public virtual int itypesortno
        {
            get { return m_itypesortno; }
            set
            {
                m_itypesortno = value;
                RaisePropertyChanged("itypesortno");
            }
        }
        private int m_iSortNo = 0;
        public virtual int iSortNo
        {
            get { return m_iSortNo; }
            set
            {
                m_iSortNo = value;
                RaisePropertyChanged("iSortNo");
            }
        }
        private string m_operid = "";
        public virtual string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                RaisePropertyChanged("operid");
            }
        }
        private string m_opername = "";
        public virtual string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                RaisePropertyChanged("opername");
            }
        }
        private DateTime m_createtime;
        public virtual DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }
        private DateTime m_updatetime;
        public virtual DateTime updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                RaisePropertyChanged("updatetime");
            }
        }
        private bool m_IsSelected = false;
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                m_IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}

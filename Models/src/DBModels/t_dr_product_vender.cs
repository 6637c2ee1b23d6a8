/*
 * Holds one supplier's contact record as bindable properties. Each setter assigns its field and
 * then calls the inherited RaisePropertyChanged with the matching property name. No value is
 * trimmed or validated, and all strings stay null until they are set.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 供应商资料
    /// </summary>
    [Serializable]
    public class t_dr_product_vender : NotificationObject
    {
       /// <summary>
       /// 自增编号
       /// </summary>
       private int m_id;
       /// <summary>
       /// Defaults to 0; the class never assigns it itself.
       /// </summary>
       public int id {
           get { return m_id; }
           set { m_id = value; RaisePropertyChanged("id"); }
       }
       /// <summary>
       /// 地址
       /// </summary>
       private string m_address;
       public string address {
           get { return m_address; }
           set { m_address = value; RaisePropertyChanged("address");}
       }
          /// <summary>
       /// 联系电话
       /// </summary>
       private string m_phone;
       public string phone {
           get { return m_phone; }
           set { m_phone = value; RaisePropertyChanged("phone"); }
       }
          /// <summary>
       /// 供应商名称
       /// </summary>
       private string m_name;
       public string name {
           get { return m_name; }
           set { m_name = value; RaisePropertyChanged("name"); }
       }
          /// <summary>
       /// 备注
       /// </summary>
       private string m_remark;
       public string remark {
           get { return m_remark; }
           set { m_remark = value; RaisePropertyChanged("remark"); }
       }

       /// <summary>
       /// linkman is stored as free text beside phone; the two are not linked or checked against
       /// each other.
       /// </summary>
       private string m_linkman;
       public string linkman {
           get { return m_linkman; }
           set { m_linkman = value; RaisePropertyChanged("linkman"); }
       }
    }
}

/*
 * Backs a dialog that either adds a product category under a parent or renames an existing one.
 * The constructor picks the mode: add mode generates a code and shows the save-and-continue
 * button, while edit mode loads the category's own code and name. Both Enter and EnterR go through
 * Save. Save checks the code and name, sends the record to ClientSynBusiness.SynProductType first,
 * and writes it through productBusiness only if that call succeeds. The caller's two close actions
 * are kept in _closeAction and _OkcloseAction.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.SetModels;
using System;
using System.Windows;

namespace TelriVo.ViewModels
{
   public class UCProductTypeManageAddViewModel : BaseViewModel
   {
       /// <summary>
       /// Add mode fills and saves this one instance. It is reused for every save made in the same
       /// dialog, and each save overwrites its fields.
       /// </summary>
       private ProductTypeModels m_AddModels = new ProductTypeModels();
       public ProductTypeModels AddModels
        {
            get { return m_AddModels; }
            set
            {
                m_AddModels = value;
                RaisePropertyChanged("AddModels");
            }
        }
       /// <summary>
       /// In add mode this is the parent category; with no parent it is a placeholder with code
       /// "-1". In edit mode it is the category being edited, and Save changes it in place.
       /// </summary>
       private ProductTypeModels m_Models;
       public ProductTypeModels Models
       {
           get { return m_Models; }
           set
           {
               m_Models = value;
               RaisePropertyChanged("Models");
           }
       }
       #region 属性
       private string m_modelsCode;
       public string modelsCode
       {
           get { return m_modelsCode; }
           set
           {
               m_modelsCode = value;
               RaisePropertyChanged("modelsCode");
           }
       }

       private string m_modelsname;
       public string modelsname
       {
           get { return m_modelsname; }
           set
           {
               m_modelsname = value;
               RaisePropertyChanged("modelsname");
           }
       }

       private string m_SuperiorClass;
       public string SuperiorClass
       {
           get { return m_SuperiorClass; }
           set
           {
               m_SuperiorClass = value;
               RaisePropertyChanged("SuperiorClass");
           }
       }

       private string m_TopStr;
       public string TopStr
       {
           get { return m_TopStr; }
           set
           {
               m_TopStr = value;
               RaisePropertyChanged("TopStr");
           }
       }
       private Visibility m_EnterRVisible;
       public Visibility EnterRVisible
       {
           get { return m_EnterRVisible; }
           set
           {
               m_EnterRVisible = value;
               RaisePropertyChanged("EnterRVisible");
           }
       }
       #endregion
       #region 
       public DelegateCommand CloseCommand { get; set; }

       public DelegateCommand EnterCommand { get; set; }

       public DelegateCommand EnterRCommand { get; set; }
       #endregion
       #region attribute
       /// <summary>
       /// Set once in the constructor. It selects the add or edit branch in Save.
       /// </summary>
       public bool AddOperation { get; set; }
       #endregion
       public UCProductTypeManageAddViewModel(Action closeAction,Action OkcloseAction, ProductTypeModels models,bool addOperation = true,String superiorClass = null)
       {
           CloseCommand = new DelegateCommand(Closecommand);
           EnterCommand = new DelegateCommand(Entercommand);
           EnterRCommand = new DelegateCommand(EnterRcommand);
           Models = models;
           AddOperation = addOperation;
           if (AddOperation)
           {
               if (Models == null)
               {
                   // A missing parent means adding at the top level. Save reads the "-1" code as
                   // "create a level-1 category".
                   Models = new ProductTypeModels() { code = "-1", name = "全部商品类别" };
               }
               TopStr = "新增类别";
               EnterRVisible = System.Windows.Visibility.Visible;
               SuperiorClass = Models.name;
               MakeProductTypeCode();
           }
           else
           {
               TopStr = "类别编辑";
               EnterRVisible = System.Windows.Visibility.Collapsed;
               // In edit mode Models is the category itself, so the parent's name has to come from
               // the superiorClass argument.
               SuperiorClass = superiorClass;
               modelsCode = Models.code;
               modelsname = Models.name;
           }
           _closeAction = closeAction;
           _OkcloseAction = OkcloseAction;
       }

       /// <summary>
       /// Asks productBusiness for a new code based on the current parent in Models.
       /// </summary>
       public void MakeProductTypeCode()
       {
           modelsCode = productBusiness.MakeProductTypeCode(Models);
       }

       #region Command
       /// <summary>
       /// Save-and-add-another: after a successful save it generates a fresh code and clears the
       /// name, so the dialog stays open for the next entry.
       /// </summary>
       private void EnterRcommand(object obj)
       {
           if (Save())
           {
               MakeProductTypeCode();
               modelsname = string.Empty;
           }
       }
       private void Closecommand(object obj)
       {
           BaseClose();
       }

       /// <summary>
       /// On success this closes through the ok action. On failure the generic save-fail message
       /// follows any specific message Save has already shown.
       /// </summary>
       private void Entercommand(object obj)
       {
           if (Save())
           {
               CMessageBox.Show(Constants.SaveSuccessfully, CMessageBoxButton.OK);
               BaseOkClose();
           }
           else
           {
               CMessageBox.Show(Constants.SaveFail, CMessageBoxButton.OK);
           }
       }
       #endregion
       /// <summary>
       /// Returns true only when the local insert or replace reports success. An empty or
       /// whitespace code or name shows a prompt and returns false before any sync call is made.
       /// </summary>
       private bool Save()
       {
           bool blRet = false;
           if (!string.IsNullOrWhiteSpace(modelsCode))
           {
               if (!string.IsNullOrWhiteSpace(modelsname))
               {
                   if (AddOperation)
                   {
                       AddModels.typeid = modelsCode;
                       AddModels.spid = Program.systemParam.spid;
                       AddModels.code = modelsCode;
                       AddModels.name = modelsname;
                       // The level comes from the parent. For example, parent "-1" gives level 1
                       // with typeid1 set to the new code. A level-1 parent whose typeid1 is "A"
                       // gives level 2, typeid1 "A" and typeid2 set to the new code. A level-2
                       // parent gives level 3, copying both of the parent's ids. A parent at any
                       // other level matches no branch, so level and the typeid fields keep their
                       // previous values.
                       if (Models.code == "-1")
                       {
                           AddModels.level = 1;
                           AddModels.typeid1 = modelsCode;
                       }
                       else if (Models.level == 1)
                       {
                           AddModels.level = 2;
                           AddModels.typeid1 = Models.typeid1;
                           AddModels.typeid2 = modelsCode;
                       }
                       else if (Models.level == 2)
                       {
                           AddModels.level = 3;
                           AddModels.typeid1 = Models.typeid1;
                           AddModels.typeid2 = Models.typeid2;
                           AddModels.typeid3 = modelsCode;
                       }
                       AddModels.status = 1;
                       AddModels.createtime = CommBusiness.GetDateTimeNow();
                       AddModels.updatetime = CommBusiness.GetDateTimeNow();
                       AddModels.operid = Program.systemParam.StoreInfo.operid;
                       AddModels.opername = Program.systemParam.StoreInfo.opername;
                       // The insert path sets flag 1; the edit path below sets 3.
                       AddModels.appupdateflag = 1;
                       BusunessResult ret = ClientSynBusiness.SynProductType(AddModels);  //同步插商品类别
                       // The sync call must succeed before anything is written locally. Its Data
                       // is converted to int and becomes the local id, and Convert.ToInt32 throws
                       // if Data cannot be converted.
                       if (ret.Success)
                       {
                           AddModels.id = Convert.ToInt32(ret.Data);
                           blRet = productBusiness.InsertProductType(AddModels);
                       }
                       else
                       {
                           CMessageBox.Show(ret.Message, CMessageBoxButton.OK);
                       }
                   }
                   else
                   {
                       // Editing changes only the name, update time and flag, and leaves the code
                       // and hierarchy fields as loaded. Models is changed before the sync call,
                       // so a failed sync still leaves the in-memory object renamed.
                       Models.appupdateflag = 3;
                       Models.name = modelsname;
                       Models.updatetime = CommBusiness.GetDateTimeNow();
                       BusunessResult ret = ClientSynBusiness.SynProductType(Models);  //同步插商品类别
                       if (ret.Success)
                       {
                           blRet = productBusiness.ReplaceProductType(Models);
                       }
                       else
                       {
                           CMessageBox.Show(ret.Message, CMessageBoxButton.OK);
                       }
                   }
               }
               else
               {
                   CMessageBox.Show(Constants.SetVMProudctTreeAddProdcutTypeNomename, CMessageBoxButton.OK);
               }

           }
           else
           {
               CMessageBox.Show(Constants.SetVMProudctTreeAddProdcutType, CMessageBoxButton.OK);
           }
           return blRet;
       }
   }
}

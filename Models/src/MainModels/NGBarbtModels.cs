/*
 * Describes one selectable entry with a code, a selection state, a page path, a text flag, a
 * Visibility value and a click command. Only the constructor that takes an Action creates
 * NGBarbtClickCommand, by wrapping that action in a DelegateCommand. The other two constructors
 * leave the command null. The code-and-selection constructor writes the backing fields directly,
 * so it raises no change notifications during construction.
 */
using Models.Commands;
using System;
using System.Windows;

namespace Models.MainModels
{
    [Serializable]
    public class NGBarbtModels : NotificationObject
    {
        private bool m_IsSelected;
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        private int m_code;
        public int code
        { 
            get { return m_code; }
            set { m_code = value; RaisePropertyChanged("code"); }
        }
        private string m_PagePath;
        public string PagePath
        {
            get { return m_PagePath; }
            set { m_PagePath = value; RaisePropertyChanged("PagePath"); }
        }
        private string m_isMiniVer="0";
        //免审批权限是否显示
        public string isMiniVer
        {
            get { return m_isMiniVer; }
            set { m_isMiniVer = value; RaisePropertyChanged("isMiniVer"); }
        }
        /// <summary>
        /// The field starts at the enum's zero value, which for Visibility is Visible.
        /// </summary>
        private Visibility m_isVisibility;
        public Visibility isVisibility
        {
            get { return m_isVisibility; }
            set { m_isVisibility = value; RaisePropertyChanged("isVisibility"); }
        }
        public DelegateCommand NGBarbtClickCommand
        {
            get; set;
        }
        public NGBarbtModels()
        {
        }
        public NGBarbtModels(Action<object> _ExecuteAction)
        {
            NGBarbtClickCommand = new DelegateCommand(_ExecuteAction);
        }

        public NGBarbtModels(int code,bool select)
        {
            this.m_code = code;
            this.m_IsSelected = select;
        }
    }
}

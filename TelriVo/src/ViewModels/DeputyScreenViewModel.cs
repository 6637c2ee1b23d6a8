using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using System;
namespace TelriVo.ViewModels
{
    /// <summary>
    /// 副屏的ViewModel
    /// </summary>
    public class DeputyScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_close"></param>
        public DeputyScreenViewModel(Action _close)
        {
            CloseCommand = new DelegateCommand(CloseCommandEvent);

        }

        #region 命令
        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="obj"></param>
        private void CloseCommandEvent(object obj)
        {

        }
        #endregion
    }
}

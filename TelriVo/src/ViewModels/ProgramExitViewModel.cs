/*
 * Backs the program-exit dialog: each bound command either closes the dialog, shuts down the
 * computer, restarts the program, quits it, or closes through the OK route for parameter settings.
 * The constructor wires the five commands and stores the two close callbacks and the exit type.
 * The exit type is read only by the close command, which refuses to close after a handover.
 */
using TelriVo.CommControls.CMessageBox;
using Models.DBModels;
using System;
using System.Windows.Controls;
using System.Windows;
using Models.Commands;
using ComBusinessLayer;
using Models;
using SeviceLayer.InterfaceService;
using System.Windows.Threading;
using SeviceLayer;

namespace TelriVo.ViewModels
{
    public class ProgramExitViewModel : BaseViewModel
    {

        /// <summary>
        /// Set once in the constructor; decides whether the plain close command is allowed.
        /// </summary>
        EnumProgramExitType enumType;

       public DelegateCommand CloseCommand { set; get; }
       public DelegateCommand PowerOffCommand { set; get; }
       public DelegateCommand ReloginCommand { set; get; }
       public DelegateCommand QuitCommand { set; get; }
       /// <summary>
       /// 参数设置
       /// </summary>
       public DelegateCommand ParamSetCommand { set; get; }
        public ProgramExitViewModel(Action close, Action okclose, EnumProgramExitType type)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            PowerOffCommand = new DelegateCommand(powerOffCommand);
            ReloginCommand = new DelegateCommand(reloginCommand);
            QuitCommand = new DelegateCommand(quitCommand);
            ParamSetCommand = new DelegateCommand(ParamSetCommandEvent);

            _closeAction = close;
            _OkcloseAction = okclose;
            enumType = type;
        }

        void Closecommand(object obj)
        {
            // When the dialog was opened for a handover exit, closing is refused with a message
            // and the dialog stays open.
            if (enumType == EnumProgramExitType.ByHandOver)
            {
                CMessageBox.Show("已交班，不能再返回收银", 0, "");
                return;
            }
            this.BaseClose();
        }

        void powerOffCommand(object obj)
        {
            MyComputer.ShutDown();
        }

        void reloginCommand(object obj)
        {
            Program.Exit();
            // After exiting, a new process is started from the running assembly's location, so
            // relogin relaunches the same executable.
            System.Diagnostics.Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location);
         
        }
        void quitCommand(object obj)
        {
            Program.Exit();
        }

        void ParamSetCommandEvent(object obj)
        {
            // Uses the OK-close route rather than the plain close, so the caller can tell
            // parameter settings apart from a cancel.
            this.BaseOkClose();
        }
    }
}

/*
 * Declares a view model derived from BaseViewModel. Its constructor accepts a close action and an
 * OK-close action but keeps neither and sets no state.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DeviceModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Windows;
using Microsoft.Win32;
using Models;
using System.Windows.Threading;
namespace TelriVo.ViewModels
{
    public class ElecWeightPrnViewModel : BaseViewModel
    {
        public ElecWeightPrnViewModel(Action closeAction, Action OkcloseAction)

        {

        }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DeviceModels;
using Models.PrintModels;
using Newtonsoft.Json;
using Tests.ComBusinessLayer;
using Tests.Server;
using Xunit;

namespace Tests.Settings
{
    /// <summary>The business calls under the settings window (Set) and its dialogs.</summary>
    [Collection("LocalDb")]
    public class SettingsTests : IClassFixture<HeadOffice>
    {
        public SettingsTests()
        {
            LocalShop.Open();
        }

        /// <summary>The device rows the Save button writes (SetViewModel.SaveParamCommandEvent).</summary>
        private static t_bi_parameter_Model Row(string code, string value, string type, string baktype)
        {
            return new t_bi_parameter_Model { sid = 5, spid = 1, code = code, value = value, type = type, baktype = baktype };
        }

        [Fact]
        public void SavedDeviceParametersAreReadBackWhenTheSettingsReload()
        {
            new ParamBusiness().UpdateParameter(new List<t_bi_parameter_Model>
            {
                Row("ElecName", "大华TM", Constants.SYS_sysElecParam, Constants.PARA_BAKTYPE_ELEC),
                Row("ElecPort", "COM3", Constants.SYS_sysElecParam, Constants.PARA_BAKTYPE_ELEC),
                Row("PrnPageType", "76mm", Constants.SYS_PRNPARAM, Constants.PARA_BAKTYPE_PRINT),
                Row("OpenCashierBoxPort", "COM2", Constants.SYS_sysCashBoxParam, Constants.PARA_BAKTYPE_CASHBOX),
                Row("DeputyScreenDPI", "1024", Constants.SYS_sysCashBoxParam, Constants.PARA_BAKTYPE_SCREEN),
            });
            var pb = new ParamBusiness();

            ElectronicParam elec = pb.InitsysElecParameter();
            var prn = new PrinterParam();
            pb.LoadPrnParameter(5, prn);
            CashBoxParam box = pb.InitsysCashBoxScreenParameter();

            Assert.Equal("COM3", elec.ElecPort);
            Assert.Equal("0", elec.ElecInitDLL);
            Assert.Equal("76mm", prn.PrnPageType);
            Assert.Equal("COM2", box.OpenCashierBoxPort);
            Assert.Equal("1024", box.DeputyScreenDPI);
        }

        [Fact]
        public void ALayoutImportedFromAnotherTillIsTakenOverByThisStore()
        {
            PrnModelBusiness.InsertPrintItemSetInfo(new PrnItemSet { sStoreID = "9", sRepName = "自定义模板2", iRepType = 3, iAreaSort = 2, sMemo = "JZDProductName" });
            Assert.DoesNotContain("自定义模板2", PrnModelBusiness.GetJZDSpecRepName());

            PrnModelBusiness.UpdatePrnItemSetByCurrStoreID();
            PrnModelBusiness.AddNewRepItemSet("自定义模板2", "自定义模板3", 3);

            Assert.Equal(new[] { "自定义模板2", "自定义模板3" }, PrnModelBusiness.GetJZDSpecRepName().OrderBy(n => n));
            Assert.Equal(2, PrnModelBusiness.LoadPrnSpecItemSet("自定义模板3", "JZDProductName").iAreaSort);
        }

        [Fact]
        public void ReplacingTheStoresShortcutKeysLeavesTheDefaultsAlone()
        {
            var keys = new ShortCutKeyBusiness();
            var defaults = new ObservableCollection<t_shortcutkey_Model> { new t_shortcutkey_Model { sid = 0, seq = 1, code = "KeyPay", name = "付款", openflag = 1, key = "F5" } };
            keys.ReplaceShortCutKey(defaults, 0);
            var mine = new ObservableCollection<t_shortcutkey_Model> { new t_shortcutkey_Model { sid = 5, seq = 1, code = "KeyPay", name = "付款", openflag = 1, key = "F6", modifierskey = "LeftCtrl" } };

            keys.DelStoreShortCutKey(ShortCutKeyType.Function);
            Assert.True(keys.ReplaceShortCutKey(mine, 0));
            mine[0].key = "F7";
            keys.DelStoreShortCutKey(ShortCutKeyType.Function);
            keys.ReplaceShortCutKey(mine, 0);

            t_shortcutkey_Model stored = Assert.Single(keys.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.Function, 5, true));
            Assert.Equal("F7", stored.key);
            Assert.Equal("LeftCtrl", stored.modifierskey);
            Assert.Equal("F5", Assert.Single(keys.GetShortCutKeyList<t_shortcutkey_Model>(ShortCutKeyType.Function, 0, true)).key);
        }

        [Fact]
        public void KitchenAndLabelPrintersAreListedApartAndAnEditReplacesTheRow()
        {
            DBBusiness.InsertPrintInfo(new t_bi_print_info_Model { SID = 5, Name = "厨房打印", PrintType = 1, IP = "127.0.0.1" });
            DBBusiness.InsertPrintInfo(new t_bi_print_info_Model { SID = 5, Name = "杯贴打印", PrintType = 2, sPrnRepName = "NONE" });

            t_bi_print_info_Model label = Assert.Single(DBBusiness.GetLabelPrintInfoList(5));
            Assert.Equal("厨房打印", Assert.Single(DBBusiness.GetPrintInfoList(5)).Name);
            label.Name = "杯贴打印2";
            label.sPrnRepName = "cup.xml";
            DBBusiness.EditPrintInfo(label);

            t_bi_print_info_Model edited = Assert.Single(DBBusiness.GetLabelPrintInfoList(5));
            Assert.Equal("杯贴打印2", edited.Name);
            Assert.Equal("cup.xml", edited.sPrnRepName);
            Assert.Equal(new[] { "NONE", "杯贴打印2" }, DBBusiness.GetLabelPrintInfoListAddNONE(5).Select(p => p.Name));
        }

        [Fact]
        public void BackedUpPrinterParametersComeBackOnRestore()
        {
            HeadOffice.SignIn();
            var pb = new ParamBusiness();
            pb.UpdateParameter(new List<t_bi_parameter_Model> { Row("PrnPageType", "76mm", Constants.SYS_PRNPARAM, Constants.PARA_BAKTYPE_PRINT) });
            string printStr = JsonConvert.SerializeObject(pb.GetBackUpParameter().Where(c => c.baktype == Constants.PARA_BAKTYPE_PRINT));
            BusunessResult backup = pb.BackUp("参数备份_01", 0, new Dictionary<string, string> { { "print", printStr }, { "elc", "" } });
            Assert.True(backup.Success, backup.Message);
            pb.UpdateParameter(new List<t_bi_parameter_Model> { Row("PrnPageType", "80mm", Constants.SYS_PRNPARAM, Constants.PARA_BAKTYPE_PRINT) });

            var saved = (List<t_vip_type_Model>)pb.GetBackUpList().Data;
            BusunessResult data = pb.GetRestoreData(saved.Single().id, "100000");
            var restore = (Dictionary<string, string>)data.Data;
            Assert.False(restore.ContainsKey("elc"));
            pb.Restore(Constants.PARA_BAKTYPE_PRINT, JsonConvert.DeserializeObject<List<t_bi_parameter_Model>>(restore["print"]));

            var prn = new PrinterParam();
            pb.LoadPrnParameter(5, prn);
            Assert.Equal("76mm", prn.PrnPageType);
        }
    }
}

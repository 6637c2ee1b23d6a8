using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using Models.DBModels;
using Models.DeviceModels;
using ElecGetWeight.IBaseGetWeight;

namespace ElecGetWeight.BaseGetWeight
{
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {
        /// <summary>
        /// 按 SYSElecParam.DigitalScaleName 生成条码秤导入文本(PLU), 顶尖的热键文本, 以及大华条码称格式1的表格.
        /// 字段取法同下传: 无编码用条码, 特价在期内且设置下传特价时用特价, 计价方式 2 为称重, 商品保质天数优先于设置.
        /// 不支持导出的格式返回空文本.
        /// </summary>
        public ElecExportStrRet BuildExportString(ObservableCollection<t_bi_product_Model> DownProductList)
        {
            ElecExportStrRet eRet = new ElecExportStrRet();
            string sScaleName = SYSElecParam.DigitalScaleName;
            //顶尖/容大: 同 PLU_RLS1000 的字段, 制表符分隔, 价格按分; 迪宝: 同 DownToDiBao 的商品行; 其余: 逗号分隔, 价格按元
            bool bAclas = sScaleName.Contains("顶尖") || sScaleName.Contains("容大");
            bool bDiBao = sScaleName.Contains("迪宝");
            string[] sTextScales = { "大华", "托利多", "太航", "商盛", "数衡", "寺岗", "友声", "佰伦斯", "壹佳一" };
            if (!bAclas && !bDiBao && !sTextScales.Any(c => sScaleName.Contains(c)))
            {
                return eRet;
            }
            int iBarType = SYSElecParam.DigitalScaleBarCodeType == "07" ? 7 : 2;
            int iDepNum;
            int.TryParse(SYSElecParam.DigitalScaleBarCodeId, out iDepNum);
            int iRetention;
            int.TryParse(SYSElecParam.DigitalScaleBarCodeRetention, out iRetention);
            DataTable ExportTable = new DataTable();
            foreach (string sColumn in new string[] { "PLU号", "商品编码", "商品名称", "单价", "计价方式", "保质天数", "部门" })
            {
                ExportTable.Columns.Add(sColumn);
            }
            StringBuilder sbPlu = new StringBuilder();
            StringBuilder sbHotKey = new StringBuilder();
            int iPluNo = 0;
            foreach (t_bi_product_Model model in DownProductList)
            {
                iPluNo++;
                string sCode = string.IsNullOrWhiteSpace(model.code) ? model.barcode : model.code;
                string szShortName = model.name.Length > 36 ? model.name.Substring(0, 36) : model.name;
                decimal dPrice = model.sellprice;
                //特价下传处理
                if (SYSElecParam.DigitalDownPromotePrice == "1" && model.promotionprice != null && model.promotionprice > 0 &&
                    DateTime.Now >= model.promotionbegintime && DateTime.Now <= model.promotionendtime)
                {
                    dPrice = model.promotionprice.Value;
                }
                dPrice = Math.Round(dPrice, 2);
                bool bWeigh = model.pricetype == 2;
                int iValidDay = model.validday > 0 ? model.validday.Value : iRetention;
                if (bDiBao)
                {
                    long groupno;
                    long.TryParse(sCode, out groupno);
                    sbPlu.Append(groupno.ToString().PadLeft(5, '0') + ",000," + dPrice.ToString("##.00") + "," + model.name + ",0,0,1,0,0,0,0\r\n");
                }
                else if (bAclas)
                {
                    int iUnit = !bWeigh ? 9 : (SYSElecParam.DigitalScaleUnit.Contains("千克") ? 4 : 7);
                    sbPlu.Append(string.Join("\t", sCode, sCode, szShortName, (int)(dPrice * 100), iUnit, iDepNum, iValidDay, iBarType) + "\r\n");
                    //热键(顶尖): 3组, 每组84个, 同 rtscaleTransferHotkey
                    if (sScaleName.Contains("顶尖") && iPluNo <= 3 * 84)
                    {
                        sbHotKey.Append(iPluNo + "\t" + sCode + "\r\n");
                    }
                }
                else
                {
                    sbPlu.Append(string.Join(",", iPluNo, sCode, szShortName, dPrice.ToString("0.00"), bWeigh ? 0 : 1, iValidDay, iDepNum) + "\r\n");
                }
                ExportTable.Rows.Add(iPluNo, sCode, szShortName, dPrice.ToString("0.00"), bWeigh ? 0 : 1, iValidDay, iDepNum);
            }
            eRet.ExportStr = sbPlu.ToString();
            eRet.ExportHotKeyStr = sbHotKey.ToString();
            eRet.ExportTable = ExportTable;
            eRet.ExportSuccess = eRet.ExportStr.Length > 0;
            return eRet;
        }
    }
}

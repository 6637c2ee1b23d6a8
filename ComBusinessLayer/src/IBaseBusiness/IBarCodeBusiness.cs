/*
 * Contract for handling scanned codes: classifying a code, looking up products, and turning a scan
 * or a scale barcode into a sale detail line.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System.Data;

namespace ComBusinessLayer.IBaseBusiness {
    public interface IBarCodeBusiness {
        /// <summary>
        /// Classifies a code as an EnumBarcode kind, where None means no binding exists for that
        /// code.
        /// </summary>
        EnumBarcode GetCodeType(string Code);
        t_bi_product_Model GetProductModel(string Barcode);
        t_sale_detail_Model JudgeElecProduct(DataTable ProductList, string code);
        t_sale_detail_Model JudgeScanBarCode(string code);
        /// <summary>
        /// 一键清除门店ID标识
        /// </summary>
        /// <param name="sPreStr"></param>
        /// <returns></returns>
        int iSaveBarCodeIdFlag(string sPreStr);
        t_bi_product_Model GetProductModeByElcBarCode(string code);
    }
}

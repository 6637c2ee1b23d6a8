using Models.DBModels;
using Models.SetModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of ProductDBBusiness.
    /// </summary>
    public interface IProductDBBusiness
    {
        List<T> GetData<T>(string FormName, string AndCondition = null ,string Groupby = null);
        DataTable GetData(string FormName, string AndCondition = null, string Groupby = null);
        DataTable GetProductData(string AndCondition = null, string Groupby = null);
        DataTable GetElecProductData(string AndCondition = null, string Groupby = null);
        List<T> GetShowTypeSetData<T>(string AndCondition = null);
        List<T> GetShowWeightData<T>();
        List<T> GetShowAllTypeSetData<T>(string AndCondition = null);
        bool DelAllShowType();
        void SaveAllShowTypeSet(List<t_bi_type_Model> list);
        bool DelAllWeightShowType();
        void SaveAllWeightShowTypeSet(List<t_bi_type_Model> list);
        List<T> GetShowLevel2TypeData<T>(string AndCondition = null, string Groupby = null);
        T DataRowToModel<T>(DataRow DataRow);
        t_bi_product_Model QueryProduct(string productid);
        t_bi_type_Model QueryType(string typeid);
        string Changesellprice(string productid, String price);
        bool ChangeDBsellprice(string productid, String price);
        t_bi_product_Model QueryProductByBarCode(string code);
        List<t_bi_type_Model> QueryProductTypeAll();
        string MakeProductTypeCode(ProductTypeModels Models);
        bool InsertProductType(ProductTypeModels model);
        bool ReplaceProductType(ProductTypeModels model);
        System.Data.DataTable SearchProduct(ProductTypeModels Tmodel, string LmProductCodeText, string orderbysql = "");
        List<t_bi_unit_Model> QueryUnitAll();
        List<t_bi_product_size_Model> GetProductSizeList(string productid);
        t_bi_product_Model QueryProductBarCodeByCode(string code);
        List<t_bi_unit_Model> GetProductUnitlist();
        t_bi_product_Model GetPTProductDTBybarcode(string barcode);
        List<t_supplier_info_Model> GetvendorList();
        List<t_bi_brand_Model> GetbrandnameList();
        bool UpdateProductManage(List<t_bi_product_Model> list, List<t_bi_product_size_Model> ProductSlist, List<t_bi_product_barcode_Model> ProductBlist, List<ProductColorSizeModel> ProductColorSizeList);
        bool RefreshProductManage(string updatetime);
        bool RefreshProductManage(t_bi_product_Model productInfo);
        List<ProductSizeModel> GetProductSizelistByProductid(string productid);
        List<t_bi_product_barcode_Model> GetProductbarcodelistByProductid(string productid);
        bool IshaveProductByType(string Code);
        List<t_bi_type_Model> QueryProductSubTypeAll();
        List<ProductColorSizeModel> GetProductColorSizeList(string productid);
        t_bi_product_Model QueryProductByColorCode(string code);
        List<ProductColorSizeModel> GetLocalProductColorSizeList(string productid);
        List<t_bi_colorsize_group_Model> GetColorGrouplist();
        List<t_bi_colorsize_group_Model> GetSizeGrouplist();
        List<t_bi_color_group_config_Model> GetColorGroupConfiglist(string groupid);
        List<t_bi_size_group_config_Model> GetSizeGroupConfiglist(string groupid);
        List<t_bi_type_Model> QueryProductSubType(string typeCode);
        DataTable GetHotSaleProductData(string inputCode);
        bool InsertProductHotSale(List<t_bi_product_hotsale_Model> list);
        bool UpdateProductHotSale(List<t_bi_product_hotsale_Model> list);
        BusunessResult GetServerTopSalesProduct(string starttime, string endtime, int top);
        List<t_bi_product_Model> QueryProductByCode(string code);
        List<t_bi_otherdata_nocode_Model> QueryFabricList();
        List<t_bi_otherdata_nocode_Model> QueryLiningList();
        List<t_bi_otherdata_nocode_Model> QueryComponentList();
        List<t_bi_product_Model> QueryProductByBarcode2(string code);
        List<t_supplier_info_Model> GetSupplierList(string code);
        t_bi_product_Model QueryProductBarCodeBySizeCode(string code);
        BusunessResult GetStockProductList(string code, int currentpage, int pagesize);
        List<t_bi_product_Model> GetProductList(string type1id, string inputcode, int page, int pagesize);
        BusunessResult UpdateSelfImageURLSign(string productid, string imageurl, string congsign);
        BusunessResult DeleteSelfImageURLSign(string id);
        ObservableCollection<t_bi_product_image_Model> GetProductImage(string productid);
        List<t_bi_type_Model> QueryTypeAndAllSubType(string typeid);
        void UpdatePriceByMP(List<t_mp_detail_Model> list);
        List<t_customer_info_Model> GetCustomerList(string code);
        List<t_bi_memodata_Model> GetProductMemoList(string productid);
        List<t_bi_memodata_Model> GetMemoList();
        string getTypeOrSuppBarcode(string typecode);
        BusunessResult FastAddProduct(t_bi_product_Model product);
        List<t_bi_type_Model> QueryProductTypeByCode(string code);
        bool CheckIsShowType(string typeid);
        bool IsAutoSplitDetailProduct(t_bi_product_Model model);
    }
}

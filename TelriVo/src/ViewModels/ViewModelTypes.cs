using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 修改密码对象：会员或操作员
    /// </summary>
    public enum EnumChagPwdType { Member, User }

    /// <summary>
    /// 授权类型：权限、最低折扣、电子秤权限
    /// </summary>
    public enum EnumUserAuthType { Permission, MinDiscount, ElecPermission }

    /// <summary>
    /// 退出方式：交班退出或一般退出
    /// </summary>
    public enum EnumProgramExitType { ByHandOver, General }

    /// <summary>
    /// 备注类型：挂单
    /// </summary>
    public enum EnumInputRemarkType { Register }

    /// <summary>
    /// 积分操作：积分增减或积分抵现
    /// </summary>
    public enum EnumPointType { Point, PointToMoney }

    /// <summary>
    /// 选券时校验一张券，返回小于0表示不可用
    /// </summary>
    public delegate int DelegateCouponSelectCheckHander(t_favourable_flow_Model favourable, bool refreshFavourable);

    /// <summary>
    /// 扫描录入一个商品编码及数量
    /// </summary>
    public delegate void ProductScanHander(string code, decimal qty);

    /// <summary>
    /// 校验选中的商品，返回小于0表示不接受
    /// </summary>
    public delegate int ProductSelectCheckProductHandler(List<t_bi_product_Model> list);

    /// <summary>
    /// 键盘钩子读到的一次击键及扫描枪条码
    /// </summary>
    public struct BarCodes
    {
        public int VirtKey;
        public int ScanCode;
        public string KeyName;
        public uint Ascll;
        public char Chr;
        public string BarCode;
        public bool IsValid;
        public DateTime Time;
    }

    /// <summary>
    /// 键盘钩子消息（Marshal.PtrToStructure 读取）
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct EventMsg
    {
        public int message;
        public int paramL;
        public int paramH;
        public int Time;
        public int hwnd;
    }

    /// <summary>
    /// 异步加载商品资料
    /// </summary>
    public delegate void DelGetZMProduct();

    /// <summary>
    /// 购物车生成的单据类型
    /// </summary>
    public enum popGenBillType { StockIn, KCModify, PFSell, ShopAllot }

    /// <summary>
    /// 明细赠品标志（presentflag）
    /// </summary>
    public enum present_Flag { 赠品 = 1 }

    /// <summary>
    /// 明细类型（presentflag）：换货行
    /// </summary>
    public enum SaleDetailType { Changed = 2 }

    /// <summary>
    /// 单据标志（billflag）
    /// </summary>
    public enum BillType { 退货单 = 1 }

    /// <summary>
    /// 明细取价方式
    /// </summary>
    public enum TrdPriceType { 商品价格, 会员价1, 会员价2, 组合价格 }

    /// <summary>
    /// 商品颜色尺码标志（colorsizeflag）
    /// </summary>
    public enum ColorSizeFlagEnum { COLOR = 1, SIZE = 2, COLORSIZE = 3 }

    /// <summary>
    /// 门店调拨单状态
    /// </summary>
    public enum shop_allot_master_status_Enum { 新增, 已发货, 收货 }

    /// <summary>
    /// 主界面导航按钮：1 收银，2 账单查询
    /// </summary>
    public enum NGBarbtStatus { GetSaleFlow = 2 }

    /// <summary>
    /// 下拉框的键值对
    /// </summary>
    public class dp<TKey, TValue>
    {
        public dp(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
}

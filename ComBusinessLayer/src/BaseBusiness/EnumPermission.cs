namespace ComBusinessLayer.BaseBusiness {
    /// <summary>
    /// 权限类型
    /// </summary>
    public enum EnumPermission {
        /// <summary>
        /// 改价
        /// </summary>
        PriceChange=1,
        /// <summary>
        /// 整单折扣
        /// </summary>
        BillDiscount,
        /// <summary>
        /// 上调数量
        /// </summary>
        AddNums,
        /// <summary>
        /// 下调数量
        /// </summary>
        DecNums,
        /// <summary>
        /// 优惠
        /// </summary>
        HandleAmount,
        /// <summary>
        /// 赠送
        /// </summary>
        Present,
        /// <summary>
        /// 单据退货
        /// </summary>
        BillReturn,
        /// <summary>
        /// 指定商品退货
        /// </summary>
        ProductReturn,
        /// <summary>
        /// 开钱箱
        /// </summary>
        OpenDrawer,
        /// <summary>
        /// 练习
        /// </summary>
        PracticeSale,
        /// <summary>
        ///交接班 
        /// </summary>
        HandOver,
        /// <summary>
        /// 商品查询
        /// </summary>
        ProductSearch,
        /// <summary>
        /// 分店查询
        /// </summary>
        SearchBranchStock,
        /// <summary>
        /// 销售查询
        /// </summary>
        SaleSearch,
        /// <summary>
        /// 补打小票
        /// </summary>
        ReprintReceipt,
        /// <summary>
        /// 中午收款
        /// </summary>
        MidGetMoney,
        /// <summary>
        /// 收银设置
        /// </summary>
        Setting,
        /// <summary>
        /// 删除扫描信息
        /// </summary>
        DeleteScanProduct,
        /// <summary>
        /// 会员充值
        /// </summary>
        MemberAddMoney,
        /// <summary>
        /// 会员退款
        /// </summary>
        MemberRefund,
        /// <summary>
        /// 积分增加
        /// </summary>
        MemberPointAdd,
        /// <summary>
        /// 积分扣除
        /// </summary>
        MemberPointDec,
        /// <summary>
        /// 会员补回
        /// </summary>
        MemberIssue,
        /// <summary>
        /// 会员销卡
        /// </summary>
        MemberReturnCard,
        /// <summary>
        /// 修改会员信息
        /// </summary>
        MemberEdit,
        /// <summary>
        /// 修改基本资料
        /// </summary>
        BaseInfoEdit,
        /// <summary>
        /// 报表中心
        /// </summary>
        ReportCenter,
        /// <summary>
        /// 业务单据
        /// </summary>
        BussinessBill,
        /// <summary>
        /// 电子秤条码
        /// </summary>
        BarCodeElec,
        /// <summary>
        /// 标签打印
        /// </summary>
        LabelPrint,
        /// <summary>
        /// 调价更新价格
        /// </summary>
        PriceChgUpdatePrice,
        /// <summary>
        /// 会员卡初始密码
        /// </summary>
        VipInitPsw,
        /// <summary>
        /// 会员卡到期/延期
        /// </summary>
        VipCardOper,
        /// <summary>
        /// 预览打印小票
        /// </summary>
        PrePrintReceipt,
        /// <summary>
        /// 删除电子秤申请单
        /// </summary>
        DeleteApply,
        /// <summary>
        /// 删除库存复核单
        /// </summary>
        DeleteKCPreCheck,
        /// <summary>
        /// 删除库存修改单
        /// </summary>
        DeleteKCModify,
        /// <summary>
        /// 会员挂失
        /// </summary>
        MemberLoss,
        /// <summary>
        /// 会员卡停用/启用
        /// </summary>
        MemberEnabled,
        /// <summary>
        /// 会员卡作废
        /// </summary>
        MemberVoid,
        /// <summary>
        /// 会员批量充值
        /// </summary>
        MemberBatchRecharge,
        /// <summary>
        ///一卡通会员补登
        /// </summary>
        MemberSupple,
        /// <summary>
        /// 生成入库单
        /// </summary>
        GenStockIn,
        /// <summary>
        /// 生成库存修改单
        /// </summary>
        GenKCModify,
        /// <summary>
        /// 删除调出入单
        /// </summary>
        DeleteShopAllot,
        /// <summary>
        ///  删除入库单
        /// </summary>
        DeleteStockIn,
        /// <summary>
        /// 删除库存调整单
        /// </summary>
        DeleteKCAdjust,
        /// <summary>
        ///  删除领取单
        /// </summary>
        DeleteBillMP,
        /// <summary>
        /// 删除批发出库单
        /// </summary>
        DeletePFSell,
        /// <summary>
        /// 生成批发出库单
        /// </summary>
        GenPFSell,
        /// <summary>
        /// 生成调出出单
        /// </summary>
        GenShopApply,
        /// <summary>
        ///  修改会员登录密码
        /// </summary>
        MemberChangePwd,
        /// <summary>
        ///  新建调出单
        /// </summary>
        NewShopApply,
        /// <summary>
        ///  编辑调出单
        /// </summary>
        EditShopApply,
        /// <summary>
        ///  新建库存复核单
        /// </summary>
        NewKCPreCheck,
        /// <summary>
        ///  编辑库存复核单
        /// </summary>
        EditKCPreCheck,
        /// <summary>
        ///  新建库存修改单
        /// </summary>
        NewKCModify,
        /// <summary>
        ///  编辑库存修改单
        /// </summary>
        EditKCModify,
        /// <summary>
        ///  新建调出入单
        /// </summary>
        NewShopAllot,
        /// <summary>
        ///  编辑调出入单
        /// </summary>
        EditShopAllot,
        /// <summary>
        ///  新建入库单
        /// </summary>
        NewStockIn,
        /// <summary>
        ///  编辑入库单
        /// </summary>
        EditStockIn,
        /// <summary>
        ///  新建库存调整单
        /// </summary>
        NewKCAdjust,
        /// <summary>
        ///  编辑库存调整单
        /// </summary>
        EditKCAdjust,
        /// <summary>
        ///  新建领取单
        /// </summary>
        NewBillMP,
        /// <summary>
        ///  编辑领取单
        /// </summary>
        EditBillMP,
        /// <summary>
        ///  新建批发出库单
        /// </summary>
        NewPFSell,
        /// <summary>
        ///  编辑批发出库单
        /// </summary>
        EditPFSell,
        /// <summary>
        ///  新建批发退货出库单
        /// </summary>
        NewPFSellReturn = 67,
        /// <summary>
        ///  编辑批发退货出库单
        /// </summary>
        EditPFSellReturn = 68,
        /// <summary>
        ///  会员卡族充值
        /// </summary>
        MemberAddCardNum,
        /// <summary>
        ///  会员卡族退款
        /// </summary>
        MemberRefundCardNum,
        /// <summary>
        ///  人脸录入
        /// </summary>
        MemberFaceRegister,
        /// <summary>
        ///  人脸删除
        /// </summary>
        MemberFaceDelete,
        /// <summary>
        ///  会员卡族延期
        /// </summary>
        MemberCardNumDelay,
        /// <summary>
        ///  删除登记单
        /// </summary>
        DeleteRegisterBill,
        /// <summary>
        ///  审核调出单
        /// </summary>
        SignShopApply,
        /// <summary>
        ///  审核入库单
        /// </summary>
        SignStockIn,
        /// <summary>
        ///  审核批发出库单
        /// </summary>
        SignPFSell,
        /// <summary>
        ///  审核库存修改单
        /// </summary>
        SignKCModify,
        /// <summary>
        ///  审核调出入单
        /// </summary>
        SignShopAllot,
        /// <summary>
        ///  审核库存复核单
        /// </summary>
        SignKCPreCheck,
        /// <summary>
        ///  审核库存调整单
        /// </summary>
        SignKCAdjust,
        /// <summary>
        ///  审核领取单
        /// </summary>
        SignBillMP,
        /// <summary>
        ///  执行调价调出
        /// </summary>
        ChangePriceApply,
        /// <summary>
        ///  执行调价入库
        /// </summary>
        ChangePriceStockIn,
        /// <summary>
        ///  执行调价批发
        /// </summary>
        ChangePricePFSell,
        /// <summary>
        ///  执行调价调入
        /// </summary>
        ChangePriceShopAllot,
        /// <summary>
        ///  电子秤条码打印
        /// </summary>
        ElecWeightPrn,
        /// <summary>
        ///  数据导入
        /// </summary>
        DataImport,
        /// <summary>
        ///  查看商品信息
        /// </summary>
        ProductInfo,
        /// <summary>
        ///  登记补货，非滞销补货
        /// </summary>
        RegisterBill,
        /// <summary>
        ///  重置销售信息
        /// </summary>
        ResetSaleInfo,
        /// <summary>
        ///  查看调出单
        /// </summary>
        LookShopApply,
        /// <summary>
        ///  查看入库单
        /// </summary>
        LookStockIn,
        /// <summary>
        ///  查看批发出库单
        /// </summary>
        LookPFSell,
        /// <summary>
        ///  查看库存修改单
        /// </summary>
        LookKCModify,
        /// <summary>
        ///  查看调出单
        /// </summary>
        LookShopAllot,
        /// <summary>
        ///  查看库存复核单
        /// </summary>
        LookKCPreCheck,
        /// <summary>
        ///  查看库存调整单
        /// </summary>
        LookKCAdjust,
        /// <summary>
        ///  查看领取单
        /// </summary>
        LookBillMP,
        /// <summary>
        ///  POS闭日结算
        /// </summary>
        PosSettle,
        /// <summary>
        ///  查看批发退货单
        /// </summary>
        LookPFSellReturn = 101,
        /// <summary>
        ///  删除批发退货单
        /// </summary>
        DeletePFSellReturn = 49,
        // 收银程序各界面对上面权限的叫法
        StartChangeSellPrice = PriceChange,
        DISCOUNT = PriceChange,
        SaleDetailAddQty = AddNums,
        SaleDetailSubQty = DecNums,
        金额调整 = HandleAmount,
        ReturnProduct = ProductReturn,
        OpenCashBox = OpenDrawer,
        STOCK_STORE = SearchBranchStock,
        RePrint = ReprintReceipt,
        MidRefund = MidGetMoney,
        DELETEPRODUCT = DeleteScanProduct,
        SaleDetailDel = DeleteScanProduct,
        memberRecharge = MemberAddMoney,
        MemberCharge = MemberAddMoney,
        memberRefund = MemberRefund,
        会员充值退货 = MemberRefund,
        PointAdd = MemberPointAdd,
        PointSub = MemberPointDec,
        memberCardCancel = MemberReturnCard,
        退卡 = MemberReturnCard,
        memberEdit = MemberEdit,
        基础数据 = BaseInfoEdit,
        商品管理 = BaseInfoEdit,
        商品类型管理 = BaseInfoEdit,
        报表 = ReportCenter,
        单据 = BussinessBill,
        Vip卡初始化密码 = VipInitPsw,
        PrePrint = PrePrintReceipt,
        REMOVEBILL = DeleteKCPreCheck,
        del_loss_bill_pc = DeleteKCModify,
        memberLost = MemberLoss,
        memberBack = MemberEnabled,
        memberVoid = MemberVoid,
        memberArraySupply = MemberSupple,
        QuickStock = GenStockIn,
        QuickScrap = GenKCModify,
        出库删除单据权限 = DeleteShopAllot,
        StockInDelete = DeleteStockIn,
        DelBill = DeleteKCAdjust,
        OTHER_DELETE = DeleteBillMP,
        PF_SELL_DEL = DeletePFSell,
        WtSorting = GenPFSell,
        WfSorting = GenShopApply,
        memberChangePwd = MemberChangePwd,
        btn开要货单 = NewShopApply,
        btn编辑要货单 = EditShopApply,
        NEWADJPRICEBILL = NewKCPreCheck,
        EDITADJPRICEBILL = EditKCPreCheck,
        report_loss_bill_pc = NewKCModify,
        change_loss_bill_pc = EditKCModify,
        门店调拨新增权限 = NewShopAllot,
        门店调拨修改权限 = EditShopAllot,
        StockInNew = NewStockIn,
        StockInEdit = EditStockIn,
        AddKCAdjust = NewKCAdjust,
        OTHER_SALE = NewBillMP,
        OTHER_EDIT = EditBillMP,
        PF_SELL_SAVE = NewPFSell,
        PF_SELL_UPDATE = EditPFSell,
        memberCardNumAdd = MemberAddCardNum,
        memberCardNumRefund = MemberRefundCardNum,
        t_sale_master_del = DeleteRegisterBill,
        门店要货审核 = SignShopApply,
        INSTOCKINPUTPERMISSION = SignStockIn,
        PFSellsingle = SignPFSell,
        库存报损 = SignKCModify,
        审核调拨单 = SignShopAllot,
        BillKCPreCheckAudit = SignKCPreCheck,
        库存调账 = SignKCAdjust,
        SP33 = SignBillMP,
        WeightPrint = ElecWeightPrn,
        LabelSign = LabelPrint,
        _90 = RegisterBill,
        ClearCart = ResetSaleInfo,
        要货申请 = LookShopApply,
        进货入库 = LookStockIn,
        批发销售 = LookPFSell,
        盘点修正 = LookKCModify,
        门店调共享 = LookShopAllot,
        盘点预盘 = LookKCPreCheck,
        内部调整 = LookKCAdjust,
        商品报损 = LookBillMP,
        // 以序号命名的权限
        _103 = 103,
        _105 = 105,
        _106 = 106,
        _110 = 110,
        _202 = 202,
        _203 = 203,
        // 本层没有对应项的权限: 序号在权限串之外, 只能由管理员授权通过
        PAYMENT = 1001,
        DELETERETURNPRO = 1002,
        ExitDirectly = 1003,
        ExitRetailWhenTakeBill = 1004,
        当前单授权 = 1005,
        ProductCountDiscount = 1006,
        memberAdd = 1007,
        ElecDictProduct = 1008,
        SP30 = 1009,
        SaleTakeBillDelDetail = 1010,
        btn删除门店直送单 = 1011,
        WriteCard = 1012,
        写卡操作 = WriteCard,
        MemberWriteCard = WriteCard,
    }
}

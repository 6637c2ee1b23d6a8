using Models.DBModels;
namespace ComBusinessLayer.IBaseBusiness {
    /// <summary>
    /// Every call returns a BusunessResult. Verify takes the coupon number, an amount and a bill
    /// number together, so each check is tied to one bill.
    /// </summary>
    public interface IFavourableBusiness {
        /// <summary>
        /// 获取优惠券信息
        /// </summary>
        /// <param name="number">优惠券编号</param>
        /// <returns> </returns>
        BusunessResult Query(string number);
        /// <summary>
        /// 优惠券校验
        /// </summary>
        /// <param name="fno"></param>
        /// <param name="amt"></param>
        /// <param name="billno"></param>
        /// <returns> </returns>
        BusunessResult Verify(string fno, decimal amt,string billno);
        /// <summary>
        /// 查询代用券类型列表
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        BusunessResult GetFavourableList(string code);
    }
}

/*
 * Contract for starting the customer-display data push.
 */
namespace ComBusinessLayer.IBaseBusiness
{
    public interface ICashBoxBusiness
    {
        /// <summary>
        /// 调用客显开启数据推送接口
        /// </summary>
        void PushCashBoxHandle();
    }
}

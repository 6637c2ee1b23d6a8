using System;

namespace SeviceLayer
{
    /// <summary>
    /// 超时判断: 创建后经过指定秒数即为超时
    /// </summary>
    public class TimeOutService
    {
        private readonly DateTime endTime;

        public TimeOutService(int seconds)
        {
            endTime = DateTime.Now.AddSeconds(seconds);
        }

        public bool isTimeOut()
        {
            return DateTime.Now >= endTime;
        }
    }
}

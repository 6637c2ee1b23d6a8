/*
 * Computes the rounding adjustment for a money amount, using the mode stored in the AmountHandle
 * system parameter. The amount's magnitude is rounded, truncated or pushed up by the chosen mode.
 * The method returns the difference between the original and the adjusted value, carrying the
 * original sign. Round supplies the half-away-from-zero rounding that the jiao mode uses.
 */
using System;

namespace ComBusinessLayer.BaseBusiness
{
    public static class AmountHandleBusiness
    {
        /// <summary>
        /// 自定义金额处理
        /// </summary>
        /// <param name="amount"></param>
        public static decimal AmountHandle(decimal amount)
        {
            //正负号
            Int32 signFlag = amount >=0 ? 1 : -1;
            // Every branch below works on the magnitude only, so each one sees a non-negative
            // amount. signFlag puts the direction back at the end.
            amount = Math.Abs(amount);

            string Str = CommBusiness.systemParam.AmountHandle;
            EnumAmountHandle AmountHandle = EnumAmountHandle.NoHandle;
            if (!string.IsNullOrWhiteSpace(Str))
            {
                // Int32.Parse throws on a non-numeric parameter. The resulting number is cast
                // directly to EnumAmountHandle, without a range check.
                Int32 flag = Int32.Parse(Str);
                AmountHandle = (EnumAmountHandle)flag;
            }

            if (AmountHandle == EnumAmountHandle.NoHandle)
            {
                // With no mode configured, the result is zero: it is the adjustment that is zero,
                // not the amount.
                return 0;
            }

            decimal old = amount;
            Int32 i = 0;
            switch (AmountHandle)
            {
                case EnumAmountHandle.RoundToJiao:
                    // Example: 12.35 becomes 12.4, because Round rounds midpoints away from zero.
                    amount = Round(amount, 1);
                    break;
                case EnumAmountHandle.RoundToYun:
                    if (amount >= 0)
                    {
                        // Adding 0.5 and then truncating through the int cast rounds to a whole
                        // yuan: 12.5 becomes 13, and 12.49 becomes 12.
                        amount = (int)(amount + (decimal)0.5);
                    }
                    else
                    {
                        amount = (int)(amount - (decimal)0.5);
                    }
                    break;
                case EnumAmountHandle.MoJiao:
                    // Drops the whole fraction: 12.99 becomes 12.
                    amount = Math.Truncate(amount);
                    break;
                case EnumAmountHandle.MoFen:
                    // Keeps one decimal by truncation: 12.37 gives i = 123, which becomes 12.3.
                    i = (Int32)(amount * 10);
                    amount = (decimal)(i / 10f);
                    break;
                case EnumAmountHandle.RoundToFiveJiao:
                    // Snaps the fraction to 0, to .5 or to the next whole number: 12.25 becomes
                    // 12, 12.45 becomes 12.5, and 12.75 becomes 13. A whole amount is left as it
                    // is.
                    double dShu = (double)(amount - Math.Truncate(amount));
                    if (dShu > 0)
                    {
                        if (dShu < 0.3)//0.1 0.2
                        {
                            amount = Math.Truncate(amount);
                        }
                        else if (dShu >= 0.3 && dShu < 0.7)//0.3 0.4 0.5 0.6
                        {
                            amount = Math.Truncate(amount) + 0.5M;
                        }
                        else//0.7 0.8 0.9
                        {
                            amount = Math.Truncate(amount) + 1;
                        }
                    }
                    break;
                case EnumAmountHandle.JinJiao:
                    // Raises the amount to the next jiao when any fen remain: 12.34 gives 1234,
                    // the remainder 4 turns it into 1240, which is 12.40. Digits beyond the fen
                    // are dropped by the int cast.
                    i = (Int32)(amount * 100);
                    if (i % 10 > 0)
                    {
                        i = i - (i % 10) + 10;
                    }
                    amount = i / 100.0M;
                    break;
                case EnumAmountHandle.JinYuan:
                    i = (Int32)(amount * 100);
                    if (i % 100 > 0)
                    {
                        i = i - (i % 100) + 100;
                    }
                    // 12.34 → i = 1234, remainder 34 → 1300 → 13.00; whole amounts stay.
                    amount = i / 100.0M;
                    break;
                default:
                    break;
            }
            // Example: -12.34 under JinYuan has magnitude 12.34, which becomes 13.00. The result
            // is (12.34 - 13.00) * -1 = 0.66.
            return (old - amount) * signFlag;//正数+，负数-
        }

        /// <summary>
        /// 标准四舍五入
        /// </summary>
        /// <param name="value">参加运算的数</param>
        /// <param name="decimals">保留位数</param>
        /// <returns></returns>
        public static decimal Round(decimal value, int decimals)
        {
            //绝对值小数需要考虑-0.5四舍五入到-1
            //Math.Round中C#四舍五入：采用了四舍六入五成双的算法，所以居然无法四舍五入
            if (value < 0)
            {
                // For a negative value, half a unit of the next digit is added before rounding
                // away from zero. For example, Round(-1.25, 1) becomes -1.20, which rounds to
                // -1.2.
                return Math.Round(value + 5 /(decimal)Math.Pow(10, decimals + 1), decimals, MidpointRounding.AwayFromZero);
            }
            else
            {
                // Positive midpoints go up: Round(12.35, 1) = 12.4.
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            }
        }

    }
}

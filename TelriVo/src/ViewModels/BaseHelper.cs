using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Collections.ObjectModel;
using System.Linq;
using TelriVo.CommControls.TagTextBox;
using System.Windows.Forms;
using Models.Commands;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;
using SeviceLayer;
using Newtonsoft.Json.Linq;
using TelriVo.CommControls.CMessageBox;
using Newtonsoft.Json;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Static UI helpers, mostly extension methods for collections and WPF visual-tree lookups.
    /// </summary>
    public static class BaseHelper
    {
        #region --VK API--
        /// <summary>
        /// Windows virtual-key codes: 17 is Ctrl and 0x41 is the A key. KEYEVENTF_KEYUP (2) marks a
        /// key release for keybd_event.
        /// </summary>
        public const byte vbKeyControl = 17;
        public const int KEYEVENTF_KEYUP = 2;
        public const byte vbKeyA = 0x41; //a

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        #endregion
        /// <summary>
        ///  把IEnumerable<T>转换成ObservableCollection<T>
        /// </summary>
        /// <typeparam name="T">集合对象</typeparam>
        /// <param name="coll">要转换的集合</param>
        /// <returns>转换完成的ObservableCollection<T></returns>  
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> coll)
        {
            // A null source gives an empty collection, not null.
            var c = new ObservableCollection<T>();
            if (coll != null)
            {
                foreach (var e in coll)
                    c.Add(e);
            }
            return c;
        }
        /// <summary>
        /// 替换数据,并不改变ObservableCollection的地址
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="coll"></param>
        /// <param name="list"></param>
        public static void ToObservableCollection<T>(this IEnumerable<T> coll, ObservableCollection<T> list)
        {
            // Clears and refills the same instance, so anything bound to it keeps its binding. A
            // null source just leaves it empty.
            list.Clear();
            if (coll != null)
            {
                foreach (var e in coll)
                    list.Add(e);
            }
        }
        /// <summary>
        /// 全选文本方法
        /// </summary>
        /// <param name="textbox"></param>
        public static void TagTextSelectAll(this TagTextBox textbox)
        {
            if (textbox != null)
            {
                // keybd_event sends keystrokes to whatever has keyboard focus, so the inner
                // textbox must be focused first. The four calls form Ctrl+A. Both keys must be
                // released, or Ctrl stays held for later input.
                textbox._textbox.Focus();
                keybd_event(vbKeyControl, 0, 0, 0);
                keybd_event(vbKeyA, 0, 0, 0);
                keybd_event(vbKeyControl, 0, KEYEVENTF_KEYUP, 0);
                keybd_event(vbKeyA, 0, KEYEVENTF_KEYUP, 0);
            }
        }
        /// <summary>
        /// 合并集合
        /// </summary>
        /// <returns></returns>
        public static List<T> ListmMrge<T>(List<T> list1, List<T> list2)
        {
            List<T> list = new List<T>();
            // The returned list is a new one with duplicates removed by Union, and list1 is left
            // as it was. Example: list1 {1,2} and list2 {2,3} return {1,2,3}.
            list = list1.Union(list2).ToList();
            return list;
        }

        /// <summary>
        /// The number in the text, or 0 when the text does not parse.
        /// </summary>
        public static decimal ToDecimalOrZero(string text)
        {
            decimal value;
            return decimal.TryParse(text, out value) ? value : 0;
        }

        /// <summary>
        /// Makes text literal in a DataTable LIKE pattern: [, * and % are put in brackets and quotes
        /// are doubled, so "a*b" becomes "a[*]b". A lone ] is already literal.
        /// </summary>
        public static string EscapeLikeValue(string value)
        {
            return value.Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]").Replace("'", "''");
        }

        /// <summary>  
        /// 获取指定可视化元素中的特定类型的所有子元素  
        /// ~~~系统自带的list进行了重构类型转换  
        /// 需指定class T : Visual ,否则会引起FindVisualChildren函数不能调用  
        /// 该函数的实现跳过不是本类型的其他控件！！！  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="parent"></param>  
        /// <returns></returns>  
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            // Depth-first search. It checks each child before going into that child, returns the
            // first T found, and returns default(T) when there is none.
            int iNumVisuals = VisualTreeHelper.GetChildrenCount(parent);//获取子集个数  
            for (int i = 0; i < iNumVisuals; i++)//循环遍历子集  
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);//获取visual的i控件下的实例visual对象  
                //通过模式匹配如果是T类型的对象，为child重新赋值  
                child = v is T ? (T)v : child;
                //如果v不是T的实例，所以传入v重新调用GetVisualChild方法递归获取T类型子集,最后child == default(T)  
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null) //如果第一次遍历结果等于目标类型，则打断循环  
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// 根据名字获取可视化子元素
        /// 注意：与GetVisualChild不同之处：是判断Name减少错误
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="elementName"></param>
        /// <returns></returns>
        public static T GetChildByName<T>(this DependencyObject obj, string elementName)
            where T : FrameworkElement
        {
            DependencyObject child = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                // A null or empty elementName matches the very first T
                // reached.
                if (child is T && (((T)child).Name == elementName || string.IsNullOrEmpty(elementName)))
                    return (T)child;
                else
                {
                    T grandChild = GetChildByName<T>(child, elementName);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }

        /// <summary>
        /// 复制子对象父对象相同的属性值
        /// </summary>
        /// <typeparam name="TParent"></typeparam>
        /// <typeparam name="TChild"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static TChild AutoCopy<TParent, TChild>(TParent parent) where TChild : TParent, new()
        {
            TChild child = new TChild();
            var cType = typeof(TParent);
            // Only properties of TParent that can be both read and written are copied. Values are
            // assigned as they are, so reference-typed properties are shared between parent and
            // child.
            foreach (var p in cType.GetProperties())
            {
                if (p.CanRead && p.CanWrite)
                {
                    p.SetValue(child, p.GetValue(parent, null), null);
                }
            }
            return child;
        }

        /// <summary>
        /// 获取一个父类UI元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns></returns>
        public static T FindVisualParent<T>(UIElement element)
        where T : UIElement
        {
            // The element itself is checked first, so it is returned when it is already a T.
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }
                // The walk ends when there is no parent or the parent is not a UIElement.
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }
    }
}

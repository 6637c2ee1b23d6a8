/*
 * Static helpers shared by the view models: a keyboard-event import with key constants, conversion
 * into ObservableCollection, list union, depth-first searches of the WPF visual tree, an upward
 * search for an ancestor, and copying of base-type properties into a derived instance.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace IxroLix.ViewModels
{
    public static class BaseHelper
    {
        #region 用键盘选中文字
        /// <summary>
        /// With the constants below, keybd_event can press and release Ctrl and A to select all
        /// text in the focused control.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        public const byte vbKeyControl = 0X11;
        public const int KEYEVENTF_KEYUP = 0x2;
        public const byte vbKeyA = 65;
        #endregion

        #region IEnumerable 转 ObservableCollection
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> coll)
        {
            // A null source yields an empty collection, not null.
            var c = new ObservableCollection<T>();
            if (coll != null)
            {
                foreach (var e in coll)
                {
                    c.Add(e);

                }
            }
            return c;
        }

       

        public static void ToObservableCollection<T>(this IEnumerable<T> coll, ObservableCollection<T> list)
        {
            // Clearing first keeps the same list instance, so bindings to it see the new items; a
            // null source just leaves it empty.
            list.Clear();
            if (coll != null)
            {
                foreach (var c in coll)
                    list.Add(c);
            }
        }
        #endregion

        #region  合并两个List 并去重
        public static List<T> ListmMrge<T>(List<T> list1, List<T> list2)
        {
            List<T> list3 = new List<T>();
            // Union drops duplicates by default equality and keeps first-seen order: [1,2,2] and
            // [2,3] give [1,2,3].
            list3 = list1.Union(list2).ToList();
            return list3;
        }


        #endregion

        // image control 寻找子控件
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Searches depth first: each child is tested before its subtree, and the first match
            // ends the search; parent itself is never tested, and no match returns null.
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        #region Grid 寻找子控件
        public static T GetChildByName<T>(this DependencyObject obj, string elementName) where T : FrameworkElement
        {
            DependencyObject resultEle = null;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                resultEle = VisualTreeHelper.GetChild(obj, i);
                if (resultEle is T && ((T)resultEle).Name == elementName)
                {
                    return ((T)resultEle);
                }

                // With a null or empty name, the first child of obj is returned cast to T,
                // whatever its type.
                if (string.IsNullOrEmpty(elementName))
                {
                    // 无名字的时候返回第一个元素
                    return ((T)resultEle);
                }
                // Descends into this child before trying its next sibling.
                var ele = GetChildByName<T>(resultEle, elementName);
                if (ele != null)
                {
                    return (ele);
                }
            }
            return null;
        }

        #endregion 

        public static TChild AutoCopy<TParent, TChild>(TParent parent) where TChild : TParent, new()
        {
            var child = new TChild();
            var ParentType = typeof(TParent);
            var Pros = ParentType.GetProperties();
            // Only properties of TParent that have both a getter and a setter are copied, as a
            // shallow assignment; members found only on TChild keep their defaults.
            foreach (var pro in Pros)
            {
                if (pro.CanRead && pro.CanWrite)
                {
                    pro.SetValue(child, pro.GetValue(parent, null), null);
                }
            }
            return child;
        }

        // 查找对象的祖先
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // Starts at element itself, so it is returned if it is already a T; the walk ends with
            // null at the root or when a parent is not a UIElement.
            UIElement parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

    }
}

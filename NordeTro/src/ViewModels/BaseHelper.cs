/*
 * Static helpers for WPF view models. They copy sequences into an ObservableCollection, merge
 * lists, search the visual tree down by type or name and up for an ancestor, and copy a parent
 * type's properties into a new derived instance. The class also imports Win32 keybd_event, with
 * key codes, so callers can synthesize key presses such as Ctrl+A. No method keeps state; only the
 * two tree searches call anything, and that is themselves, recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows;
using System.Reflection;
using System.Runtime.InteropServices;


namespace NordeTro.ViewModels
{
    public static class BaseHelper
    {
        //common
        public const byte vbKeyControl = 0x11;//CTRL 跟Windows Api无关的常量，几乎所有的KeyCode事先都设定好了的
        public const int KEYEVENTF_KEYUP = 0x2;//释放按键
        public const byte vbKeyA = 0x41;//A

        /// <summary>
        /// Each call sends one key transition: dwFlags 0 presses and KEYEVENTF_KEYUP releases.
        /// Ctrl+A is therefore four calls: press Control, press A, release A, release Control.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(//该函数合成一个按键 
        byte bVk,//虚拟键值 
        byte bScan,//0        
        int dwFlags,//0：键被按下；1：键被松开                 
        int dwExtraInfo//0 
        );

        
        #region 扩展集合

        /// <summary>  
        /// 将集合类转换成ObservableCollection  
        /// </summary>  
        /// <typeparam name="T">ObservableCollection的存储类型</typeparam>  
        /// <param name="coll">需转换的集合</param>  
        /// <returns>转换后的ObservableCollection</returns>  
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> coll)
        {
            // A null source gives an empty collection rather than null, so the result can be bound
            // directly.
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

        /// <summary>
        /// 集合类转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="coll"></param>
        /// <param name="list"></param>
        public static void ToObservableCollection<T>(this IEnumerable<T> coll,ObservableCollection<T> list)
        {
            // The target is cleared even when coll is null, so a null source empties it. The same
            // instance is refilled, so bindings already attached to it see the new items.
            list.Clear();
            if (coll != null)
            {
                foreach (var e in coll)
                {
                    list.Add(e);
                }
            }
        }

        /// <summary>
        /// 合并两个集合list1和list2，并去重复
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<T> ListmMrge<T>(List<T> list1, List<T> list2)
        {
            List<T> listnew = new List<T>();
            // Union keeps list1's order, then appends items of list2 not yet seen, using default
            // equality. For example, [1,2,2] and [2,3] give [1,2,3].
            listnew = (list1.Union(list2)).ToList<T>();
            return listnew ;
        }

        #endregion

        #region 查找Visual

        /// <summary>
        /// 查找Visual返回符合条件的第一个孩子
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            // The search is depth-first and pre-order: each child is tested, then its whole
            // subtree, before the next sibling. The result is the first match in that order, or
            // null when none exists, and parent itself is never tested.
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

        public static T GetChildByName<T>(this DependencyObject obj, string elementName) where T : FrameworkElement
        {
            DependencyObject child = null;
            //获得子控件，依次进行遍历
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                //判断是否为所需查找的对象
                if (child is T && (((T)child).Name == elementName || string.IsNullOrEmpty(elementName)))
                    return (T)child;
                else
                {
                    T childOfChild = GetChildByName<T>(child, elementName);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }

        #endregion


        /// <summary>
        /// AutoCopy:更新，赋值
        /// </summary>
        /// <typeparam name="TParent"></typeparam>
        /// <typeparam name="TChild"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static TChild AutoCopy<TParent, TChild>(TParent parent) where TChild : TParent, new()
        {
            // Only TParent's public properties that can be both read and written are copied.
            // Properties added by TChild keep what its constructor set. Values are assigned as
            // they are, so reference-type properties end up shared between the two objects.
            TChild _child = new TChild();
            Type _ParentType = typeof(TParent);
            PropertyInfo[] _Propertyinfo = _ParentType.GetProperties();//基类所有公共属性
            foreach (var _p in _Propertyinfo)
            {
                if (_p.CanRead && _p.CanWrite)
                {
                    _p.SetValue(_child, _p.GetValue(parent, null), null);
                }
            }
            return _child;
        }

        /// <summary>
        /// 使用泛型查找当前元件及其贴父级中的指定元件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="element"></param>
        /// <returns></returns>
        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                // The element itself is checked first. The climb ends with null when the parent is
                // null or is not a UIElement.
                T correctlyTyped = parent as T;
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

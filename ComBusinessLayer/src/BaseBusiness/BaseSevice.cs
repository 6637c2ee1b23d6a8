using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Collection helpers plus a reflection-based copy from a base-type object into a new
    /// derived-type object.
    /// </summary>
    public static class BaseSevice
    {
        /// <summary>
        /// 将IEnumerable的集合转换为ObservableCollection类型
        /// </summary>
        /// <typeparam name="T">ObservableCollection中的元素类型</typeparam>
        /// <param name="coll">要转换的集合对象</param>
        /// <returns>生成的集合对象</returns>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> coll)
        {
            // Always returns a new, non-null collection; a null source gives an empty one.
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
        /// 将IEnumerable的集合转换为ObservableCollection类型
        /// </summary>
        /// <typeparam name="T">ObservableCollection中的元素类型</typeparam>
        /// <param name="coll">要转换的集合对象</param>
        public static void ToObservableCollection<T>(this IEnumerable<T> coll, ObservableCollection<T> list)
        {
            // Refills the caller's instance rather than replacing it, so existing bindings see the
            // change: one Reset notification for Clear, then one Add notification per item.
            if (list != null)
            {
                list.Clear();
            }

            if (coll != null)
            {
                foreach (var e in coll)
                {
                    list.Add(e);
                }
            }
        }

        /// <summary>
        /// List Union合并2个list并去重
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static List<T> ListmMrge<T>(List<T> list1, List<T> list2)
        {
            List<T> mList = new List<T>();
            // Union removes duplicates by default equality, even within one list, and keeps
            // first-seen order. Example: {1,2,2} and {2,3} give {1,2,3}, and list1 is left
            // as it was.
            mList = list1.Union(list2).ToList();
            return mList;
        }

        /// <summary>
        /// 将符类型拷贝为子类型,子类只能赋值父类基本类型
        /// 例：var parent = new ParentType("a","b"...);
        /// 例：var child = BaseSevice.AutoCopy《ParentType, ChildType》(parent) 
        /// 注意参数方向
        /// </summary>
        /// <typeparam name="TParent">父类型</typeparam>
        /// <typeparam name="TChild">子类型</typeparam>
        /// <param name="parent">父类型对象</param>
        /// <returns></returns>
        public static TChild AutoCopy<TParent, TChild>(TParent parent) where TChild : TParent, new()
        {
            TChild child;
            if (default(TChild) != null)
            {
                child = default(TChild);
            }
            else
            {
                child = Activator.CreateInstance<TChild>();
            }

            // Only TParent's public properties are copied; members declared only on TChild keep
            // their constructor values.
            Type parentType = typeof(TParent);
            PropertyInfo[] props = parentType.GetProperties();

            foreach (PropertyInfo p in props)
            {
                if (p.CanRead && p.CanWrite)
                {
                    // Shallow copy: reference values end up shared, not cloned.
                    p.SetValue(child, p.GetValue(parent, null), null);
                }
            }
            return child;
        }
    }
}

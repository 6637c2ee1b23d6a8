/*
 * Defines an attached string property meant for Image elements. Its change callback tries to turn
 * a change of value into a simulated left mouse press on the target. The static setter and getter
 * store the value through the dependency property system, and every change runs
 * ImgAutoSelectChanged.
 */
using System.Windows;
using System;
using System.Windows.Controls;

namespace IxroLix.CommControls.TagTextBox
{
    /// <summary>
    /// 扩展textbox属性
    /// </summary>
    public class ImgHelper : DependencyObject
    {

        /// <summary>
        /// The default is null, and the registered callback runs on each change of value on any
        /// element that carries the property.
        /// </summary>
        public static readonly DependencyProperty ImgAutoSelectMyPropertyProperty =
     DependencyProperty.RegisterAttached("ImgAutoSelectMyProperty", typeof(string), typeof(ImgHelper),
                                  new FrameworkPropertyMetadata(null, ImgAutoSelectChanged));


        /// <summary>
        /// 获取图片自动选中属性
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ImgAutoSelectMyProperty(Image obj)
        {
            return (string)obj.GetValue(ImgAutoSelectMyPropertyProperty);
        }
        /// <summary>
        /// 设置图片自动选中属性
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetImgAutoSelectMyProperty(Image obj, string value)
        {
            obj.SetValue(ImgAutoSelectMyPropertyProperty, value);
        }
        /// <summary>
        /// 获得焦点后图片对应的输入框自动进入编辑
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ImgAutoSelectChanged(DependencyObject d,
                                          DependencyPropertyChangedEventArgs e)
        {
            // Proceeds only when the runtime type name is exactly Image, then raises
            // MouseLeftButtonDown only if the same object also casts to TextBox; any exception
            // from the handlers is caught and discarded.
            if (d.GetType().Name == "Image")
                try
                {
                    TextBox txt = d as TextBox;
                    if (txt != null)
                    {
                        txt.RaiseEvent(new RoutedEventArgs(UIElement.MouseLeftButtonDownEvent));
                    }
                }
                catch (Exception)
                {
                }
        }

    }
}

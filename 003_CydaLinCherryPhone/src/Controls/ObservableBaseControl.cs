/*
 * Generic content control whose Data dependency property drives a two-step lifecycle. The first
 * non-null value calls BuildUI and then UpdateData; later non-null values call only UpdateData.
 * Setting Data to null calls neither, leaving the last UI in place.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace CydaLin.Cherry.Phone.Controls
{
    /// <summary>
    /// 可观察到属性变化的基础控件
    /// </summary>
    /// <typeparam name="T">指定可绑定属性的类型</typeparam>
    public class ObservableBaseControl<T> : ContentControl
        where T : class, INotifyPropertyChanged
    {
        #region Depenency properties

        /// <summary>
        /// The default is null, so creating the control builds no UI until Data is assigned.
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(T), typeof(ObservableBaseControl<T>), new PropertyMetadata(null, new PropertyChangedCallback(OnDataChanged)));
        public T Data
        {
            get { return (T)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// 当数据发生变化时引发此事件
        /// </summary>
        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ObservableBaseControl<T>)d;
            // Example: null to A builds and updates; A to B only updates; B to null does nothing;
            // a later null to C calls BuildUI again, so BuildUI can run more than once per
            // control.
            if (e.NewValue != null)
            {
                if (null != e.OldValue)
                {
                    c.UpdateData(e.OldValue as T, e.NewValue as T);
                }
                else
                {
                    c.BuildUI();
                    c.UpdateData(e.OldValue as T, e.NewValue as T);
                }
            }                       
        }

        #endregion

        #region Instance methods

        /// <summary>
        /// 构造UI界面，只在第一次调用UpdateData前调用
        /// </summary>
        protected virtual void BuildUI()
        {
        }

        /// <summary>
        /// 改变UI，在Data首次赋值或替换后调用
        /// </summary>
        protected virtual void UpdateData(T o  , T n )
        {
        }

        #endregion
    }
}

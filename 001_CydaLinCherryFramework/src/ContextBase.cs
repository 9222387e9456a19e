using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows.Threading;
using System.ComponentModel;

namespace CydaLin.Cherry.Framework
{
    /// <summary>
    /// mvvc 架构中以 数据实体类的 视图模型 包装基类。
    /// </summary>
    /// <typeparam name="TModel">
    /// 数据实体类型。
    /// </typeparam>
    [DataContract]
    public class ContextBase<TModel> : INotifyPropertyChanged
    {
        /// <summary>
        /// 属性值接口实现。
        /// </summary>
        protected PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// 异步工作线程。
        /// </summary>
        private Dispatcher dispatcher = UIDispatcher.Current;

        /// <summary>
        /// 初始化 <see cref="ContextBase{TModel}"/> 类的新实例。
        /// </summary>
        public ContextBase()
        {
        }

        /// <summary>
        /// 属性值改变事件。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are kept in a protected field so that derived classes can pass the delegate
            // on themselves.
            add
            {
                this.propertyChanged += value;
            }
            remove
            {
                this.propertyChanged -= value;
            }
        }

        /// <summary>
        /// 如果属性值发生变化，将发出 PropertyChanged 事件。
        /// </summary>
        /// <typeparam name="TResult">
        /// 属性类型。
        /// </typeparam>
        /// <param name="property">
        /// 属性名称。
        /// </param>
        protected virtual void OnPropertyChanged<TResult>(Expression<Func<TModel, TResult>> property)
        {
            // The property is named by an expression over TModel, not over this context. The
            // handler list is passed as it stands at the time of the call, with the dispatcher
            // captured at construction.
            BindingHelper.NotifyPropertyChanged(
                property,
                this,
                this.propertyChanged,
                this.dispatcher);
        }
    }
}

using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace CydaLin.Cherry.Framework
{
    /// <summary>
    /// Raises PropertyChanged for a property named by an expression such as m => m.Title.
    /// </summary>
    public static class BindingHelper
    {
        /// <summary>
        /// Raised at once on the UI thread or when there is no dispatcher (a deserialized object
        /// never captured one); from any other thread it is queued on the dispatcher.
        /// </summary>
        public static void NotifyPropertyChanged<TModel, TResult>(
            Expression<Func<TModel, TResult>> property,
            object sender,
            PropertyChangedEventHandler handler,
            Dispatcher dispatcher)
        {
            if (handler == null)
                return;

            Expression body = property.Body;
            // Value-type properties read as object come wrapped in a Convert.
            if (body is UnaryExpression)
                body = ((UnaryExpression)body).Operand;
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(((MemberExpression)body).Member.Name);

            if (dispatcher == null || dispatcher.CheckAccess())
                handler(sender, args);
            else
                dispatcher.BeginInvoke(() => handler(sender, args));
        }
    }
}

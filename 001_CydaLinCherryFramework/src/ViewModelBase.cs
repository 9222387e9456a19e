using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Runtime.Serialization;
using CydaLin.Cherry.Framework;

namespace CydaLin.Cherry.Framework
{
    /// <summary>
    /// This is a base for view models. Property names for change notification come from expressions
    /// over TModel rather than from strings.
    /// </summary>
    [DataContract]
    public abstract class ViewModelBase<TModel> : INotifyPropertyChanged
    {
        protected PropertyChangedEventHandler propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // The event is backed by a protected field so that subclasses and the notify helper
            // can raise it directly.
            add { this.propertyChanged = this.propertyChanged + value; }
            remove { this.propertyChanged = this.propertyChanged - value; }
        }

        /// <summary>
        /// Notify all the bound properties in the UI controls to refresh with the value of the specified binding expression.
        /// </summary>
        /// <param name="property">Specify the property in the model object which has been bound in the UI controls.</param>
        protected virtual void OnPropertyChanged<TResult>(Expression<System.Func<TModel, TResult>> property)
        {
            // This passes the dispatcher so that the notification can be raised on the UI thread.
            BindingHelper.NotifyPropertyChanged<TModel, TResult>(property, this, propertyChanged, dispatcher);
        }

        /// <summary>
        /// The dispatcher is captured when the object is constructed. Build view models after
        /// UIDispatcher has been initialised.
        /// </summary>
        private Dispatcher dispatcher = UIDispatcher.Current;

        private readonly INavigationService navigationService;

        /// <summary>
        /// The navigation service is optional. Without one, NavigationService returns null.
        /// </summary>
        public ViewModelBase(INavigationService navigationService = null)
        {
            this.navigationService = navigationService;
        }

        public INavigationService NavigationService
        {
            get { return this.navigationService; }
        }
    }
}

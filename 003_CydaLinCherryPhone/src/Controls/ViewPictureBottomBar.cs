/*
 * Turns a picture-viewer bottom bar's four button clicks (share, save, turn left, turn right) into
 * public events, so the hosting page decides what each button does. Each private click handler
 * passes its original sender and event args on to the matching event. The constructor loads the
 * bar's XAML through InitializeComponent, and `_contentLoaded` keeps that load from running twice.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace CydaLin.Cherry.Phone.Controls {
    public class ViewPictureBottomBar : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.Grid LayoutRoot;
        private bool _contentLoaded;
        
        public event EventHandler<RoutedEventArgs> ShareClick;
        
        public event EventHandler<RoutedEventArgs> SaveClick;
        
        public event EventHandler<RoutedEventArgs> TurnLeftClick;
        
        public event EventHandler<RoutedEventArgs> TurnRightClick;
        
        /// <summary>
        /// The XAML must load here so that `LayoutRoot` and the buttons exist before the host
        /// attaches handlers.
        /// </summary>
        public ViewPictureBottomBar() {
            InitializeComponent();
        }
        
        private void btnShare_Click(object sender, RoutedEventArgs e) {
            // The null check matters because raising an event with no subscribers would throw a
            // NullReferenceException.
            if (ShareClick != null) {
                ShareClick(sender, e);
            }
        }
        
        private void btnSave_Click(object sender, RoutedEventArgs e) {
            if (SaveClick != null) {
                SaveClick(sender, e);
            }
        }
        
        private void btnTurnLeft_Click(object sender, RoutedEventArgs e) {
            if (TurnLeftClick != null) {
                TurnLeftClick(sender, e);
            }
        }
        
        private void btnTurnRight_Click(object sender, RoutedEventArgs e) {
            if (TurnRightClick != null) {
                TurnRightClick(sender, e);
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/UserControls/ViewPictureBottomBar.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
        }
    }
}

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;


namespace CydaLin.Cherry.Phone.Controls {
    public class CherryProgressBar : System.Windows.Controls.UserControl {
        public static readonly System.Windows.DependencyProperty MaximumProperty = System.Windows.DependencyProperty.Register("Maximum", typeof(double), typeof(CherryProgressBar), new System.Windows.PropertyMetadata(0d));
        
        public static readonly System.Windows.DependencyProperty MinimumProperty = System.Windows.DependencyProperty.Register("Minimum", typeof(double), typeof(CherryProgressBar), new System.Windows.PropertyMetadata(0d));
        
        public static readonly System.Windows.DependencyProperty CurrentValueProperty = System.Windows.DependencyProperty.Register("CurrentValue", typeof(double), typeof(CherryProgressBar), new System.Windows.PropertyMetadata(0d, new System.Windows.PropertyChangedCallback(OnCurrentValueChanged)));
        
        internal System.Windows.Controls.Grid Root;
        
        internal System.Windows.Shapes.Rectangle rectCurrent;
        
        private bool _contentLoaded;
        
        public double Maximum {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        
        public double Minimum {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        
        public double CurrentValue {
            get { return (double)GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }
        
        private static void OnCurrentValueChanged(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e) {
            CherryProgressBar bar = sender as CherryProgressBar;
            double value = (double)e.NewValue;
            if (value <= bar.Minimum) {
                bar.rectCurrent.Width = 0;
            }
            else if (value >= bar.Maximum) {
                bar.rectCurrent.Width = bar.Root.Width;
            }
            else {
                bar.rectCurrent.Width = (value - bar.Minimum) / (bar.Maximum - bar.Minimum) * bar.Root.Width;
            }
        }
        
        public CherryProgressBar() {
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(CherryProgressBar_Loaded);
        }
        
        private void CherryProgressBar_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            Root.Width = this.Width;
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CydaLin.Cherry.Phone;component/Controls/UserControls/CherryProgressBar.xa" +
                        "ml", System.UriKind.Relative));
            this.Root = ((System.Windows.Controls.Grid)(this.FindName("Root")));
            this.rectCurrent = ((System.Windows.Shapes.Rectangle)(this.FindName("rectCurrent")));
        }
    }
}

/*
 * Hosts a splash window whose bindings read a SplashScreen_Class object held in the Value
 * dependency property. The constructor and every replacement of Value both go through InitBinding.
 * InitBinding makes that object the DataContext of the named SplashScreenWindow element, so a new
 * Value re-points all bindings at once. IsViewer is a separate boolean flag, and a left-button
 * press handled here lets the user drag the window.
 */
using System.Printing;

namespace SeeCommon.SplashScreenEx
{
	using DevExpress.Xpf.Editors.Settings;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Markup;
	
	/// <summary>
	/// SplashScreen.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class SplashScreen : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The default is a single SplashScreen_Class created at registration, so every window that
        /// never sets Value shares that one object.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(SplashScreen_Class), typeof(SplashScreen), new UIPropertyMetadata(new SplashScreen_Class(), OnValueChange));

        //**********************************************************************
        //** Overhead       			instance
        //**********************************************************************
        public SplashScreen()
        {
            InitializeComponent();
            // Needed here because the change callback does not fire for the default value; it must
            // follow InitializeComponent, which creates SplashScreenWindow.
            this.InitBinding();
        }

        #region .INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first keeps an unsubscribe between the null check and the call
            // from causing a null reference.
            var tmpEvent = this.PropertyChanged;
            if (tmpEvent != null)
                tmpEvent(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        public SplashScreen_Class Value
        {
            get { return (SplashScreen_Class)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        //**********************************************************************
        //** Method		               	OnValueChange
        //**********************************************************************
        static void OnValueChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered only on SplashScreen, so source is that window here.
            var window = source as SplashScreen;
            window.InitBinding();
        }

        public static readonly DependencyProperty IsViewerProperty =
            DependencyProperty.Register("IsViewer", typeof(bool), typeof(SplashScreen), new UIPropertyMetadata(false));

        public bool IsViewer
        {
            get { return (bool)this.GetValue(IsViewerProperty); }
            set
            {
                // Only this CLR setter raises PropertyChanged; a binding or a direct SetValue call
                // updates the property without it.
                this.SetValue(IsViewerProperty, value);
                OnPropertyChanged("IsViewer");
            }
        }

        //**********************************************************************
        //** Method		               	Window_MouseLeftButtonDown
        //**********************************************************************
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is down, which this handler's event
            // guarantees.
            this.DragMove();
        }

        //**********************************************************************
        //** Method		               	InitBinding
        //**********************************************************************
        private void InitBinding()
        {
            this.SplashScreenWindow.DataContext = Value;
        }
	}
}

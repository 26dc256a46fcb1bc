/*
 * Lets only one copy run at a time: OnStartup takes a named mutex and shuts down if another
 * process holds it or no Internet connection is found, and otherwise creates and shows the main
 * window. OnExit then gives the mutex back.
 */
using System.Threading;
using System.Windows;

namespace Links
{
    public partial class App : Application
    {
        public const string Title = "Dravinex's Links";

        private Mutex _singleInstanceMutex;
        private bool _ownsSingleInstanceMutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _singleInstanceMutex = new Mutex(true, @"Global\DravinexCodeLibrary.Links.SingleInstance", out _ownsSingleInstanceMutex);
            if (!_ownsSingleInstanceMutex)
            {
                Shutdown();
                return;
            }

            if (!Links.MainWindow.CheckInternetConnection())
            {
                Shutdown();
                return;
            }

            MainWindow mainWindow = new MainWindow();
            MainWindow = mainWindow;
            mainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Only the instance that acquired the mutex may release it, because ReleaseMutex on an
            // unowned mutex throws.
            if (_ownsSingleInstanceMutex)
            {
                _singleInstanceMutex?.ReleaseMutex();
            }
            _singleInstanceMutex?.Dispose();

            base.OnExit(e);
        }
    }
}

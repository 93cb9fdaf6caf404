/*
 * Starts the app by routing three unhandled-exception sources (AppDomain, unobserved tasks and
 * Android's raiser) to one logger, then builds the dependency container stored on
 * MainActivity.Container. Each handler wraps the exception in a new one whose message names its
 * source. LogUnhandledException appends that exception, after a separator and a UTC timestamp, to
 * a fatal log file and also writes it to logcat.
 */
using System;
using Android.App;
using Android.Runtime;
using System.Threading.Tasks;
using Autofac;
using SentronA.Activities;
using SentronA.Bluetooth;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Device.TD400;
using SentronA._Helper;

namespace SentronA
{
    [Application(Debuggable = false)]
    public class PowerconfigApplication : Application
    {
        public PowerconfigApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            // The handlers are attached before the container is built, so an exception escaping
            // BuildContainer still reaches them.
            System.AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser += OnAndroidEnvironmentUnhandledExceptionRaiser;
            MainActivity.Container = ContainerHandler.BuildContainer(RegisterComponents(), true, null);
        }

        public static ContainerBuilder RegisterComponents()
        {
            var cb = new ContainerBuilder();

            // SingleInstance registrations share one object for the container's lifetime;
            // PasswordCheckFeedback has none, so each resolve gets a new instance.
            cb.RegisterType<BluetoothNotification>().As<IBluetoothNotification>().SingleInstance();
            cb.RegisterType<PasswordCheckFeedback>().As<IPasswordCheckFeedback>();
            cb.RegisterType<BluetoothImplementationAndroid>().As<IBluetoothImplementation>().SingleInstance();
            // Registered as its own concrete type, so consumers resolve TD400MonitorFactory
            // directly rather than through an interface.
            cb.RegisterType<TD400MonitorFactory>().As<TD400MonitorFactory>().SingleInstance();
            cb.RegisterType<DeviceFactory>().As<IDeviceFactory>().SingleInstance();

            return cb;
        }

        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            var newExc = new System.Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception);
            LogUnhandledException(newExc);
        }

        private static void CurrentDomainOnUnhandledException(object sender, System.UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject need not be a System.Exception; if it is not, the as cast yields
            // null and the wrapper has no inner exception.
            var newExc = new System.Exception("CurrentDomainOnUnhandledException", unhandledExceptionEventArgs.ExceptionObject as System.Exception);
            LogUnhandledException(newExc);
        }

        private void OnAndroidEnvironmentUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs unhandledExceptionEventArgs)
        {
            var newExc = new System.Exception("OnAndroidEnvironmentUnhandledExceptionRaiser", unhandledExceptionEventArgs.Exception);
            LogUnhandledException(newExc);
        }

        static internal void LogUnhandledException(System.Exception exception)
        {
            try
            {
                var path = SplxFileUtility.GetErrorLogPath("Fatal.log");
                System.IO.File.AppendAllText(path, "\r\n----------------------------------------------\r\n");
                // UtcNow is already UTC, so ToUniversalTime leaves the value unchanged.
                string errorMessage = String.Format("Time: {0}\r\nError: Unhandled Exception\r\n{1}", System.DateTime.UtcNow.ToUniversalTime(), exception.ToString());
                System.IO.File.AppendAllText(path, errorMessage);
                Android.Util.Log.Error("Crash Report", errorMessage);
            }
            catch (System.Exception e)
            {
                // Failures while logging, such as an unwritable path, are caught so the crash
                // handler itself does not throw; they only reach the console.
                System.Console.WriteLine("RefreshChildrenAsync " + e.ToString());
            }
        }
    }
}

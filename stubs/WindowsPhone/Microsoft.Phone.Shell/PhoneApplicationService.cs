// Stands in for the phone platform type Microsoft.Phone.Shell.PhoneApplicationService (with its lifetime event args): the host raises the events.
using System;
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs
    {
        public bool IsApplicationInstancePreserved { get; internal set; }
    }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        private static PhoneApplicationService current;

        public PhoneApplicationService()
        {
            current = this;
        }

        public static PhoneApplicationService Current
        {
            get { return current; }
        }

        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal static void Forget()
        {
            current = null;
        }

        /// <summary>Host-facing: the app starts fresh.</summary>
        public void RaiseLaunching()
        {
            if (Launching != null) Launching(this, new LaunchingEventArgs());
        }

        /// <summary>Host-facing: the app comes back (instance kept, unless the host says it was tombstoned).</summary>
        public void RaiseActivated(bool isApplicationInstancePreserved = true)
        {
            if (Activated != null) Activated(this, new ActivatedEventArgs { IsApplicationInstancePreserved = isApplicationInstancePreserved });
        }

        /// <summary>Host-facing: the app goes to the background.</summary>
        public void RaiseDeactivated()
        {
            if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs());
        }

        /// <summary>Host-facing: the app closes.</summary>
        public void RaiseClosing()
        {
            if (Closing != null) Closing(this, new ClosingEventArgs());
        }
    }
}

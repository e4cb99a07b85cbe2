/*
 * Keeps a process-wide stack of cleanup handlers and runs them when the application domain unloads
 * or the process exits. The static constructor creates the lock and then the single instance,
 * whose constructor subscribes one method to both AppDomain events. AddHandler pushes handlers
 * under the lock. The unload method enumerates the stack under the same lock, so handlers run
 * newest first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Threading;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        private static object @lock;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool tookLock = false;
            // Prepares the try/finally as a constrained region, so the lock release in finally is
            // prepared before the try body runs.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                // tookLock becomes true only once the lock is held, so finally releases only a
                // lock that was taken.
                Monitor.Enter(@lock, ref tookLock);
                // Prepares the handler ahead of time so it can run during shutdown without being
                // prepared first.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (tookLock)
                    Monitor.Exit(@lock);
            }
        }

        internal static ModuleUninitializer _ModuleUninitializer;

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // Must be created before the instance, because AddHandler and the unload method both
            // lock on it.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler unloadHandler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += unloadHandler;
            AppDomain.CurrentDomain.ProcessExit += unloadHandler;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(Object source, EventArgs arguments)
        {
            bool tookLock = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref tookLock);
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (tookLock)
                    Monitor.Exit(@lock);
            }
        }
    }
}

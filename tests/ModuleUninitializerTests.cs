/*
 * Checks that handlers registered with the module uninitializer inside a child AppDomain run only
 * when that domain unloads, newest first.
 */
using System;
using System.Collections.Generic;
using CrtImplementationDetails;
using Xunit;

namespace D2dSurfaceRender.Tests
{
    public class ModuleUninitializerTests
    {
        /// <summary>
        /// It derives from MarshalByRefObject, so handlers in the child domain call this instance
        /// through a proxy, and the names land in the test domain's list.
        /// </summary>
        public class Recorder : MarshalByRefObject
        {
            public List<string> m_listCalls = new List<string>();

            public void Record(string name)
            {
                m_listCalls.Add(name);
            }
        }

        /// <summary>
        /// It is created through CreateInstanceAndUnwrap, so AddHandlers and its registrations run
        /// inside the child domain.
        /// </summary>
        public class ChildDomainWork : MarshalByRefObject
        {
            public void AddHandlers(Recorder recorder)
            {
                ModuleUninitializer._ModuleUninitializer.AddHandler((sender, e) => recorder.Record("first"));
                ModuleUninitializer._ModuleUninitializer.AddHandler((sender, e) => recorder.Record("second"));
            }
        }

        [Fact]
        public void HandlersRunLastAddedFirstWhenTheDomainUnloads()
        {
            Recorder recorder = new Recorder();
            // The child domain reuses the current setup information, so it can load this test
            // assembly.
            AppDomain domain = AppDomain.CreateDomain("child", null, AppDomain.CurrentDomain.SetupInformation);
            ChildDomainWork work = (ChildDomainWork)domain.CreateInstanceAndUnwrap(typeof(ChildDomainWork).Assembly.FullName, typeof(ChildDomainWork).FullName);

            work.AddHandlers(recorder);
            // Adding a handler does not run it.
            Assert.Empty(recorder.m_listCalls);

            AppDomain.Unload(domain);
            Assert.Equal(new[] { "second", "first" }, recorder.m_listCalls);
        }
    }
}

/*
 * Exercises the locator's registry keyed by interface and optional name. It holds one instance per
 * key. Registering a duplicate, resolving a missing name and unregistering an absent entry each
 * throw InvalidOperationException.
 */
using System;
using DraneTro.Unity;
using Xunit;

namespace Tests.Framework {
    public class LocatorTests {
        interface IService { }
        class Service : IService { }

        [Fact]
        public void RegistersResolvesAndRefusesDuplicatesAndMissingServices() {
            var service = new Service();
            Locator.Register<IService>(service);
            Locator.Register<IService>(new Service(), "other");
            try {
                Assert.Same(service, Locator.Resolve<IService>());
                Assert.NotSame(service, Locator.Resolve<IService>("other"));
                // The unnamed slot and the "other" slot are separate keys, and each refuses a
                // second registration.
                Assert.Throws<InvalidOperationException>(() => Locator.Register<IService>(new Service()));
                Assert.Throws<InvalidOperationException>(() => Locator.Register<IService>(new Service(), "other"));
                Assert.Throws<InvalidOperationException>(() => Locator.Resolve<IService>("missing"));
            } finally {
                Locator.Unregister<IService>();
                Locator.Unregister<IService>("other");
            }
            // After unregistering, TryResolve gives null where Resolve throws.
            Assert.Null(Locator.TryResolve<IService>());
            Assert.Throws<InvalidOperationException>(() => Locator.Resolve<IService>());
            Assert.Throws<InvalidOperationException>(() => Locator.Unregister<IService>());
        }
    }
}

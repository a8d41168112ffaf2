/*
 * Tests zenvedor's plug-in loading. AssemblyLoaderCallback collects plug-ins until the reserved
 * count arrives, then calls its finish action once. loadLibraries must still finish when a library
 * fails to load. The assembly-wide attribute below makes every test in the test assembly run one
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;
using zenvedor.assembly;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    public class ZenvedorTests
    {
        [Fact]
        public void CallbackFinishesOnceWithEveryPluginAfterTheReservedCount()
        {
            var calls = new List<List<string>>();
            // The list is copied so the recorded call keeps its contents whatever happens later to
            // the list passed in.
            IAssemblyLoaderCallback<string> callback = new AssemblyLoaderCallback<string>(plugins => calls.Add(new List<string>(plugins)));

            callback.reserve(2);
            callback.addPlugin("first");
            // After one of the two reserved plug-ins, nothing has finished yet.
            Assert.Empty(calls);
            callback.addPlugin("second");

            Assert.Equal(new[] { "first", "second" }, Assert.Single(calls));
        }

        [Fact]
        public void CallbackFinishesAtOnceOnReserveOfZero()
        {
            var calls = new List<List<string>>();
            IAssemblyLoaderCallback<string> callback = new AssemblyLoaderCallback<string>(plugins => calls.Add(plugins));

            // With nothing reserved, the finish action runs at once with an empty list.
            callback.reserve(0);

            Assert.Empty(Assert.Single(calls));
        }

        private interface IWtyczka { }

        [Fact]
        public void LoadingFinishesWhenALibraryReferencesAMissingAssembly()
        {
            string folder = Path.GetDirectoryName(typeof(AssemblyFactory).Assembly.Location);
            // brakujaca is defined but never saved, so zalezna.dll, saved beside the zenvedor
            // assembly, has a base type whose assembly is absent at load time.
            AssemblyBuilder missing = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("brakujaca"), AssemblyBuilderAccess.Save, folder);
            TypeBuilder baseType = missing.DefineDynamicModule("brakujaca", "brakujaca.dll").DefineType("Bazowa", TypeAttributes.Public);
            baseType.CreateType();
            AssemblyBuilder library = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("zalezna"), AssemblyBuilderAccess.Save, folder);
            library.DefineDynamicModule("zalezna", "zalezna.dll").DefineType("Pochodna", TypeAttributes.Public, baseType).CreateType();
            library.Save("zalezna.dll");
            var calls = new List<List<IWtyczka>>();

            // No type implements the private IWtyczka, so no plug-ins are expected. The callback
            // must still be called exactly once.
            AssemblyFactory.loadLibraries(new AssemblyLoaderCallback<IWtyczka>(plugins => calls.Add(plugins)), null);

            Assert.Empty(Assert.Single(calls));
        }

        [Fact]
        public void VersionNumberIsTheFileVersionOfZenvedor()
        {
            string fileVersion = typeof(AssemblyFactory).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>().Version;

            Assert.Equal(fileVersion, AssemblyFactory.PobierzNumerWersji());
        }
    }
}

using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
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
            IAssemblyLoaderCallback<string> callback = new AssemblyLoaderCallback<string>(plugins => calls.Add(new List<string>(plugins)));

            callback.reserve(2);
            callback.addPlugin("first");
            Assert.Empty(calls);
            callback.addPlugin("second");

            Assert.Equal(new[] { "first", "second" }, Assert.Single(calls));
        }

        [Fact]
        public void CallbackFinishesAtOnceOnReserveOfZero()
        {
            var calls = new List<List<string>>();
            IAssemblyLoaderCallback<string> callback = new AssemblyLoaderCallback<string>(plugins => calls.Add(plugins));

            callback.reserve(0);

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

/*
 * Reads each public static string property of the generated Resources class and fails on any
 * property that returns null or empty.
 */
using System.Linq;
using System.Reflection;
using Xunit;

namespace RemoteAssistant.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryStringTheCodeReadsIsFoundInTheEmbeddedResources()
        {
            var names = typeof(Properties.Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string));
            // The property name is the failure message, so it shows which resource is missing.
            Assert.All(names, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name));
        }
    }
}

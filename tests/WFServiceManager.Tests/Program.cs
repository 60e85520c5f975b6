using System.Linq;
using System.Reflection;

namespace WFServiceManager.Tests
{
    /// <summary>
    /// Loads the built WFServiceManager.exe once and makes it the entry assembly, as Windows does
    /// when the exe starts.
    /// </summary>
    internal static class Program
    {
        public static readonly Assembly Assembly = Load();

        private static Assembly Load()
        {
            var path = typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .First(a => a.Key == "ProgramPath").Value;
            var assembly = Assembly.LoadFrom(path);
            Assembly.SetEntryAssembly(assembly);
            return assembly;
        }

        public static object Get(string typeName, string propertyName)
        {
            return Assembly.GetType(typeName, true)
                .GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null);
        }
    }
}

/*
 * Checks that the built exe embeds its compiled XAML views, eight PNG images and a WFLoadInfo
 * resource, by listing key names from two manifest resource streams. Keys walks any resource
 * reader's enumerator, and the test opens each stream with the reader that suits it.
 */
using System.Collections.Generic;
using System.Resources;
using System.Resources.Extensions;
using Xunit;

namespace WFServiceManager.Tests
{
    public class ResourcesTests
    {
        private static List<string> Keys(IResourceReader reader)
        {
            // Only the keys are read: .NET on Linux cannot make the values, such as a Bitmap.
            var keys = new List<string>();
            var entries = reader.GetEnumerator();
            while (entries.MoveNext())
            {
                // Every key is cast to string, so a reader yielding a non-string key would throw
                // here.
                keys.Add((string)entries.Key);
            }
            return keys;
        }

        [Fact]
        public void MainWindowFindsItsViewsImagesAndLoadingPicture()
        {
            var views = Keys(new ResourceReader(
                Program.Assembly.GetManifestResourceStream("WFServiceManager.g.resources")));
            Assert.Contains("mainwindow.baml", views);
            Assert.Contains("wininfo.baml", views);
            foreach (var image in new[] { "process-debug_run", "process-debug_stop", "process-debug_pause",
                "processes-started", "processes-stopped", "processes", "process-error", "run" })
            {
                Assert.Contains("images/" + image + ".png", views);
            }

            // DeserializingResourceReader is used because this stream may hold entries in the
            // preserialized format that System.Resources.Extensions writes.
            var resources = Keys(new DeserializingResourceReader(
                Program.Assembly.GetManifestResourceStream("WFServiceManager.Properties.Resources.resources")));
            Assert.Contains("WFLoadInfo", resources);
        }
    }
}

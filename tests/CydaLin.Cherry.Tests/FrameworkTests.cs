using System;
using System.Collections.ObjectModel;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Framework.Utils;
using CydaLin.Cherry.Service.Models;
using Xunit;

namespace CydaLin.Cherry.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void JsonHelper_UsesDataMemberNamesAndRunsOnDeserializing()
        {
            var sections = JsonHelper.Deserialize<ObservableCollection<Section>>(
                "[{\"section_id\":\"42\",\"section_type\":\"3\",\"title\":\"科技\",\"SubSection\":[{\"section_id\":\"7\",\"is_offline\":false}]}]");

            Section section = sections[0];
            Assert.Equal("3_42", section.SectionIdentity);
            Assert.Equal("科技", section.Title);
            // [OnDeserializing] marks a section offline unless the JSON says otherwise.
            Assert.True(section.IsOffline);
            Assert.False(section.SubSections[0].IsOffline);

            string json = JsonHelper.Serialize(section);
            Assert.Contains("\"section_id\":\"42\"", json);
            Assert.DoesNotContain("SectionID", json);
            Assert.Null(JsonHelper.Deserialize<Section>(""));
        }

        [Fact]
        public void IsolatedStorageFileUtils_FindsFilesWhateverTheCaseAndSeparator()
        {
            // The agent reads "/Cherry/Others/cover_status" and "cherry/coverpage/…" that the app
            // wrote under "Cherry/Others" and "Cherry/CoverPage", as the phone's store allowed.
            string root = "FrameworkTests_" + Guid.NewGuid().ToString("N");
            IsolatedStorageFileUtils.CreateDirectory(root + "/Cherry/CoverPage");
            IsolatedStorageFileUtils.WriteTo(new byte[] { 0x7b, 0x7d }, "text/plain", root + "\\Cherry\\CoverPage\\a.jpg");
            try
            {
                Assert.True(IsolatedStorageFileUtils.FileExists("/" + root + "/cherry/coverpage/A.JPG"));
                Assert.Equal("{}", IsolatedStorageFileUtils.ReadFile(root + "/CHERRY/CoverPage/a.jpg"));
                Assert.Equal(new[] { "a.jpg" }, IsolatedStorageFileUtils.GetAllFiles(root + "/cherry/coverpage/", "*"));
                Assert.Null(IsolatedStorageFileUtils.ReadFile(root + "/Cherry/CoverPage/missing"));
            }
            finally
            {
                IsolatedStorageFileUtils.DeleteDirectory(root);
            }
            Assert.False(IsolatedStorageFileUtils.FileExists(root + "/Cherry/CoverPage/a.jpg"));
        }
    }
}

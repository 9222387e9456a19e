using System;
using System.Collections.ObjectModel;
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
    }
}

// Stands in for the phone platform types Windows.Phone.Speech.Synthesis.InstalledVoices, VoiceInformation and VoiceGender: one zh-CN voice.
using global::System.Collections.Generic;

namespace Windows.Phone.Speech.Synthesis
{
    public static class InstalledVoices
    {
        /// <summary>
        /// A single fixed voice; the platform lists whatever voices the phone has installed.
        /// </summary>
        private static readonly VoiceInformation zhCN = new VoiceInformation("zh-CN", VoiceGender.Female);

        public static IReadOnlyList<VoiceInformation> All
        {
            get { return new[] { zhCN }; }
        }

        public static VoiceInformation Default
        {
            get { return zhCN; }
        }
    }

    public sealed class VoiceInformation
    {
        internal VoiceInformation(string language, VoiceGender gender)
        {
            Language = language;
            Gender = gender;
        }

        public string Language { get; private set; }
        public VoiceGender Gender { get; private set; }
    }

    public enum VoiceGender
    {
        Male,
        Female
    }
}

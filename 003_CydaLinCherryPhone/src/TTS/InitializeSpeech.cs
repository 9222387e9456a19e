/*
 * Chooses a Chinese synthesis voice and supplies the SSML template used for every spoken segment.
 * The template ends each utterance with a named mark, so the synthesizer reports when that text
 * has been spoken.
 */
using System;
using System.Linq;
using Windows.Phone.Speech.Synthesis;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.TTS
{
    public class InitializeSpeech
    {
        /// <summary>
        /// {0} is the xml:lang value, {1} the paragraph text, which must already be XML-escaped,
        /// and {2} the bookmark name.
        /// </summary>
        public const string SpeakSsmlFormat =
               @"<?xml version='1.0' encoding='ISO-8859-1'?>
                <speak version='1.0' xmlns='http://www.w3.org/2001/10/synthesis' xml:lang='{0}'>
                    <p> {1} </p>
                    <mark name='{2}' />
                </speak>";

        public static VoiceInformation GetVoiceInformation()
        {
            var DefaultGender = InstalledVoices.Default.Gender.ToString();
            var voiceLanguage = InstalledVoices.Default.Language;
            if (voiceLanguage.StartsWith("zh"))
            {
                return InstalledVoices.Default;
            }

            // Otherwise takes the first installed voice whose language starts with "zh" and whose
            // gender matches the default voice's. For example, a female English default selects
            // the first female Chinese voice; null means none exists.
            var createVoices = InstalledVoices.All.Where(voice =>
                (voice.Language.StartsWith("zh") && voice.Gender.ToString() == DefaultGender)
            );
            if (createVoices == null || createVoices.Count() <= 0)
            {
                return null;
            }

            return createVoices.ElementAt(0);
        }
    }
}

/*
 * Event data carrying the PlayComplateState with which a playback run ended.
 */
using System;
using Windows.Phone.Speech.Synthesis;
using CydaLin.Cherry.Service.Models;

namespace CydaLin.Cherry.Phone.TTS
{
    public class PlayComplateEventArgs : EventArgs
    {
        public PlayComplateState State;
    }
}

/*
 * Wraps the XACT engine, sound bank and wave bank behind static methods so any code can play cues
 * by name. Ready must run before anything else; until it does, Update, GetCue, Play and both
 * Play3d overloads do nothing or return null. Cues started through Play and the positional Play3d
 * overload go into playingCues. Update prunes that list each frame once its cues stop, and
 * StopAllSounds halts and empties it. 3D cues are placed against one shared listener, whose
 * position and orientation are set through the three listener properties.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SSH
{
    /// <summary>
    /// Static wrapper around the XACT audio engine, sound bank and wave bank.
    /// </summary>
    public static class AudioManager
    {
        private static AudioEngine ae;
        private static SoundBank sb;
        private static WaveBank wb;

        /// <summary>
        /// One listener shared by every 3D cue; the property setters below change it in place, and
        /// Apply3D reads it only when a cue starts.
        /// </summary>
        private static AudioListener listener = new AudioListener();
        private static Vector3 listenerPosition = Vector3.Zero;
        private static Vector3 listenerForward = Vector3.Forward;
        private static Vector3 listenerUp = Vector3.Up;

        private static bool isReady = false;

        private static LinkedList<Cue> playingCues = new LinkedList<Cue>();
        /// <summary>
        /// Scratch list reused by Update so finished cues can be removed after iterating, since
        /// removing from playingCues inside its own foreach would throw.
        /// </summary>
        private static LinkedList<Cue> removeList = new LinkedList<Cue>();

        public static Vector3 ListenerPosition
        {
            get { return listenerPosition; }
            set
            {
                listenerPosition = value;
                listener.Position = listenerPosition;
            }
        }

        public static Vector3 ListenerForward
        {
            get { return listenerForward; }
            set
            {
                listenerForward = value;
                listener.Forward = listenerForward;
            }
        }

        public static Vector3 ListenerUp
        {
            get { return listenerUp; }
            set
            {
                listenerUp = value;
                listener.Up = listenerUp;
            }
        }

        /// <summary>
        /// Later calls are ignored, even with different paths. The engine must be created first
        /// because both banks are built from it.
        /// </summary>
        public static void Ready(string aeFilePath, string sbFilePath, string wbFilePath)
        {
            if (!isReady)
            {
                ae = new AudioEngine(aeFilePath);
                sb = new SoundBank(ae, sbFilePath);
                wb = new WaveBank(ae, wbFilePath);
                isReady = true;
            }
        }

        public static void Update()
        {
            if (isReady)
            {
                ae.Update();

                // Drop cues that have finished playing.
                removeList.Clear();
                foreach (Cue cue in playingCues)
                {
                    if (!cue.IsPlaying)
                        removeList.AddLast(cue);
                }
                foreach (Cue cue in removeList)
                {
                    playingCues.Remove(cue);
                }
            }
        }

        /// <summary>
        /// The returned cue is not added to playingCues, so Update and StopAllSounds leave it to
        /// the caller.
        /// </summary>
        public static Cue GetCue(string cueName)
        {
            if (isReady)
                return sb.GetCue(cueName);
            else
                return null;
        }

        public static void Play(string cueName)
        {
            if (isReady)
            {
                Cue cue = sb.GetCue(cueName);
                playingCues.AddLast(cue);
                cue.Play();
            }
        }

        /// <summary>
        /// This overload does not add the cue to playingCues, so StopAllSounds does not stop it.
        /// </summary>
        public static void Play3d(string cueName, AudioEmitter emitter)
        {
            if (isReady)
            {
                Cue cue = sb.GetCue(cueName);
                cue.Apply3D(listener, emitter);
                cue.Play();
            }
        }

        public static void Play3d(string cueName, Vector3 emitterLocation, Vector3 emitterForward, Vector3 emitterUp)
        {
            if (isReady)
            {
                Cue cue = sb.GetCue(cueName);
                AudioEmitter emitter = new AudioEmitter();
                emitter.Position = emitterLocation;
                emitter.Forward = emitterForward;
                emitter.Up = emitterUp;
                cue.Apply3D(listener, emitter);
                playingCues.AddLast(cue);
                cue.Play();
            }
        }

        public static void StopAllSounds()
        {
            foreach (Cue cue in playingCues)
            {
                cue.Stop(AudioStopOptions.Immediate);
            }
            playingCues.Clear();
        }
    }
}

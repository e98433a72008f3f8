/*
 * Plays the client's notice sounds: a new message, a contact coming online (the chosen sound or
 * the default one in sounds\). The callers check the sound settings first. A missing file, or a
 * machine without sound, stays silent.
 */
using System;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace PelveRex
{
    public static class SoundManager
    {
        public static void PlaySound_Msg(string soundFilePath)
        {
            Play(soundFilePath);
        }

        public static void PlaySound_OnLine(string soundFilePath)
        {
            Play(soundFilePath);
        }

        public static void PlaySound_DefaultOnline()
        {
            Play(Application.StartupPath + "\\sounds\\online.wav");
        }

        private static void Play(string soundFilePath)
        {
            if (!File.Exists(soundFilePath))
            {
                return;
            }
            try
            {
                new SoundPlayer(soundFilePath).Play();
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }
    }
}

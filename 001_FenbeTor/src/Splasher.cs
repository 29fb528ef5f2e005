/*
 * Holds one optional global splash window that App assigns, and the show and close helpers do
 * nothing while it is null.
 */
using FenbeTor.Views;
using System;
using System.Threading;
using System.Windows;

namespace FenbeTor
{
    public static class Splasher
    {
        private static Window splashScreen;

        public static Window SplashScreen
        {
            get { return splashScreen; }
            set { splashScreen = value; }
        }

        public static void ShowSplash(int duration = 0)
        {
            if (splashScreen != null)
            {
                splashScreen.Show();
                // Blocks the calling thread for duration milliseconds, during which a splash on
                // that thread cannot repaint.
                Thread.Sleep(duration);
            }
        }

        public static void CloseSplash()
        {
            if (splashScreen != null)
            {
                // Dispose runs only if the window type implements IDisposable.
                splashScreen.Close();

                (splashScreen as IDisposable)?.Dispose();
            }
        }
    }
}

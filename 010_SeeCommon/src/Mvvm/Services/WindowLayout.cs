/*
 * Serializable window placement: a maximized flag, or a position and a size.
 */
using System;
using System.Windows;

namespace SeeCommon.Mvvm.Services
{
    [Serializable]
    public class WindowLayout
    {
        public bool Maximized { get; set; }

        public Size Size { get; set; }

        public Point Position { get; set; }
    }
}

/*
 * Carries a caption and an icon kind alongside the exception message, so a catcher can show the
 * user a titled notice; Hand is the default icon.
 */
using System;

namespace AisLog
{
    public class aisUserNotifyException : Exception
    {
        public string Caption { get; protected set; }
        public NotifyIcon icon { get; protected set; }

        public aisUserNotifyException(string caption, string message, NotifyIcon notifyIcon = NotifyIcon.Hand) : base(message)
        {
            this.Caption = caption;
            this.icon = notifyIcon;
        }
    }

    public enum NotifyIcon
    {
        None = 0,
        /// <summary>
        /// Hand, Stop and Error share one value, and each later group of names also shares one.
        /// </summary>
        Hand = 16,
        Stop = 16,
        Error = 16,
        Question = 32,
        Exclamation = 48,
        Warning = 48,
        Asterisk = 64,
        Information = 64,
    }
}
